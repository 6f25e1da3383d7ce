using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The driver's controls read from (and a few written to) the input channel of the Vehicle Physics Pro data bus.
    /// Pedals are stored there as ratio * 10000, the steering as -10000..10000 and the key as -1/0/1.
    /// On motorcycles the brake lever is the front brake and the handbrake channel carries the rear brake.
    /// </summary>
    public class VehicleInput : IVehicleInput, IVehiclePhysicsReliant
    {
        private const float BusRatio = 10000f;

        private VehicleBase vehicle;
        private float hiddenBrake;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
            hiddenBrake = 0f;
        }

        public float Throttle() => Get(InputData.Throttle);

        public float Steer() => Get(InputData.Steering);

        public float ClutchPedal() => Get(InputData.Clutch);

        public float FrontBrake() => Get(InputData.Brake);

        public float RearBrake() => Get(InputData.Handbrake);

        public bool IsBraking() => Get(InputData.Brake) > 0f;

        public bool IsHandbrake() => Get(InputData.Handbrake) > 0f;

        public int KeyState() => vehicle.data.Get(Channel.Input, InputData.Key);

        /// <summary>True while the brake on the bus is the one the simulator applies, not more than it.</summary>
        public bool IsHiddenBrake() => hiddenBrake > 0f && Get(InputData.Brake) <= hiddenBrake;

        public void SetClutchPedal(float ratio)
        {
            Set(InputData.Clutch, ratio);
        }

        public void SetHiddenBrake(float ratio)
        {
            hiddenBrake = ratio;
            if (ratio > Get(InputData.Brake)) Set(InputData.Brake, ratio);
        }

        private float Get(int id)
        {
            return vehicle.data.Get(Channel.Input, id) / BusRatio;
        }

        private void Set(int id, float ratio)
        {
            vehicle.data.Set(Channel.Input, id, Utils.Float2ODBII(ratio, BusRatio));
        }
    }
}
