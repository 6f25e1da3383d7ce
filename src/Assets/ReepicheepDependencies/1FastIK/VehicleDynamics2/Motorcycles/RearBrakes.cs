using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The rear brake of a motorbike: the pedal brakes the rear wheel through the handbrake input of the Vehicle Physics
    /// Pro data bus.
    /// </summary>
    public class RearBrakes : IRearBrakes, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;

        public float Input => vehicle == null ? 0f : vehicle.data.Get(Channel.Input, InputData.Handbrake) / 10000f;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
        }

        public void SetInput(float ratio)
        {
            vehicle.data.Set(Channel.Input, InputData.Handbrake, Utils.Float2ODBII(UnityEngine.Mathf.Clamp01(ratio)));
        }
    }
}
