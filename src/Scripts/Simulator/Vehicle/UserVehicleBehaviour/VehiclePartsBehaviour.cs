namespace TellaDor.Vehicles
{
    /// <summary>
    /// The behaviour that hands the vehicle's parts to the other behaviours of the manager (which asks its behaviours
    /// for what they need): the interior components of the vehicle's dynamics (arms, blades, wheels...) and the
    /// components of its pieces (the descriptors of its 3D model).
    /// </summary>
    public class VehiclePartsBehaviour : BaseUserVehicleBehaviour
    {
        public override T GetVehicleComponent<T>()
        {
            var own = base.GetVehicleComponent<T>();
            if (own != null)
            {
                return own;
            }

            var vehicle = GetComponentInParent<BaseUserVehicle>();
            if (vehicle == null)
            {
                return null;
            }

            return vehicle.Dynamics.GetInteriorComponent<T>() ?? vehicle.GetComponentInVehicle<T>();
        }
    }
}
