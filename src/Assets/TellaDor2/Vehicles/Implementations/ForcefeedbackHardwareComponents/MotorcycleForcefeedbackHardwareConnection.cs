/*
 * Feeds a motorcycle's normalized sensor values to the force-feedback hardware. Init fetches the
 * fall-off and input components and starts output at once, and OnVehicleReady marks the connection
 * ready. Each UpdateHardwareFeedback call sends steering torque, platform acceleration and
 * rotation, and engine rumble.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace VehicleDynamics
{
    internal class MotorcycleForcefeedbackHardwareConnection : BaseForcefeedbackHardwareConnection
    {
        IFallOff fallOffController;
        IVehicleInput vehicleInput;

        public override void Init()
        {
            fallOffController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFallOff>();
            vehicleInput = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();

            StartFeelingOutput();
        }

        protected override void OnVehicleReady()
        {
            // Readiness here comes only from the vehicle-ready callback, with no load or
            // suspension checks.
            isReady = true;
            base.OnVehicleReady();
        }

        private void StartFeelingOutput()
        {
            hardwareConnection.StartFeelingOutput();

            hardwareConnection.PlatformToInitialPosition();
        }

        public override void UpdateHardwareFeedback()
        {
            var normalizedRotation = mainVehicleSensorController.RotationNormalized;
            var normalizedAcceleration = mainVehicleSensorController.AccelerationNormalized;
            // Example: rear 0.8, front 0.0 and acceleration -0.6 give 0.3, so the sign flips as
            // well as being halved.
            if(vehicleInput.RearBrake() > vehicleInput.FrontBrake() && vehicleInput.FrontBrake() < 0.05f)
            {
                //if only the rear brake has been pushed, cancel 50% of the wheel effect for deceleration (this is a workaround to emulate the balance)
                normalizedAcceleration = normalizedAcceleration / 2f * -1f;
            }
            var speed = mainVehicleSensorController.SpeedNormalized;
            // Engine rumble is forced to 0 while the rider has fallen off.
            var intensity = fallOffController.IsFallOff ? 0f : mainVehicleSensorController.EngineVibrationNormalized;

            // The wheel's aligning torque follows normalized speed rather than a measured torque.
            hardwareConnection.UpdateSelfAligningTorque(speed);
            hardwareConnection.SetPlatformAcceleration(normalizedAcceleration);
            hardwareConnection.SetPlatformRotation(normalizedRotation);

            hardwareConnection.RumbleOnSmoothTerrain(intensity);
        }

        public override void Finish()
        {
            isReady = false;

            hardwareConnection.SetPlatformRotation(Vector3.zero);
            hardwareConnection.StopRumbling();
        }
    }
}
