using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The front brake of a motorbike: the lever brakes through the brake input of the Vehicle Physics Pro data bus.
    /// </summary>
    public class FrontBrakes : IFrontBrakes, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;

        public float Input => vehicle == null ? 0f : vehicle.data.Get(Channel.Input, InputData.Brake) / 10000f;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
        }

        public void SetInput(float ratio)
        {
            vehicle.data.Set(Channel.Input, InputData.Brake, Utils.Float2ODBII(UnityEngine.Mathf.Clamp01(ratio)));
        }
    }
}
