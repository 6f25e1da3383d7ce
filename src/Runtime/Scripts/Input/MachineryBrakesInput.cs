/*
 * Adds a hold brake for machinery. When the brake pedal is near released and the vehicle is almost
 * stopped, it applies full brake and flags a hidden brake on the vehicle input. This needs either
 * little throttle or the automatic gearbox in neutral.
 */
using UnityEngine;
using static VehiclePhysics.Gearbox;

namespace VehicleDynamics.Input
{
    using System;

    /// <summary>
    /// Input for the machinery vehicles brakes.
    /// </summary>
    [Serializable]
    public class MachineryBrakesInput : BrakesInput
    {
        private IVehicleInput vehicleInput;
        private IVehicleRigidbody rb;
        private IGearbox gearbox;

        [Range(0f, 1f)]
        [SerializeField]
        private float brakePedalThreshold = 0.05f;

        [Range(0f, 1f)]
        [SerializeField]
        private float throttlePedalThreshold = 0.1f;

        [SerializeField]
        private float minSpeed = 1f;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            vehicleInput = v.GetInteriorComponent<IVehicleInput>();
            rb = v.GetInteriorComponent<IVehicleRigidbody>();
            gearbox = v.GetInteriorComponent<IGearbox>();
        }

        protected override void SetBrake()
        {
            float axisValue = inputService.GetAxis(brakeAxis);
            float hiddenBrakeValue = 0f;

            // Example with defaults: pedal 0.02, throttle 0.05 and speed 0.5 m/s gives full brake.
            // At 1.5 m/s the speed test fails, so the pedal value 0.02 passes through.
            if (axisValue <= brakePedalThreshold)
            {
                bool throttleThresholdOverBrake = vehicleInput.Throttle() < throttlePedalThreshold;
                bool minVehicleVelocity = rb.SpeedInMeterPerSecond() < minSpeed;
                bool vehicleInNeutral = GearboxEnumUtils.ToVPAutomaticGear(gearbox.GetAutomaticMode()) == AutomaticGear.N;
                if ((throttleThresholdOverBrake || vehicleInNeutral) && minVehicleVelocity)
                {
                    axisValue = 1;
                    hiddenBrakeValue = 1;
                }
            }

            var value = Utils.Float2ODBII(axisValue);

            // Written every frame, so the hidden brake returns to 0 as soon as the conditions stop
            // holding.
            vehicleInput.SetHiddenBrake(hiddenBrakeValue);

            SetValue(2, value);
        }
    }
}
