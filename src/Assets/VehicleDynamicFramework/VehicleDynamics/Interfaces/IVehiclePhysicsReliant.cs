using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// A part that works on the Vehicle Physics Pro vehicle; the Vehicle hands it over in Init.
    /// </summary>
    public interface IVehiclePhysicsReliant
    {
        void SetVehiclePhysics(VehicleBase vehicleBase);
    }
}
