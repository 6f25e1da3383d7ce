/*
 * Drives a force-feedback rig from the main vehicle's normalized sensor values, and locks the
 * gearbox or steering hardware while matching breakdowns are active. Init only subscribes to the
 * orchestrator's load completion. OnLoadComplete then hooks respawn and breakdown events, starts
 * the hardware output and resets it. IsReady latches true once load, both services and a stable
 * suspension all hold, and each respawn or Finish clears it again. UpdateHardwareFeedback pushes
 * one sensor value to each hardware channel per call.
 */
using UnityEngine;
using UnityEngine.Serialization;
using VehicleDynamics.Breakdown;
namespace VehicleDynamics
{
    public class ForcefeedbackHardwareConnection : BaseForcefeedbackHardwareConnection
    {
        /// <summary>
        /// Ground vibration above this value counts as rough terrain. The attribute keeps values
        /// saved under the old field name and limits the inspector to the range 0 to 1.
        /// </summary>
        [RangeAttribute(0f, 1f), FormerlySerializedAs("groundRumbleMinBoundary")]
        public float groundVibrationMinBoundary = 0.3f;

        IBreakdownController mainVehicleBreakdownController;
        /// <summary>
        /// Set by OnLoadComplete and cleared by Finish; IsReady can't become true while it is
        /// false.
        /// </summary>
        bool isLoadCompleted;

        public override void Init()
        {
            // The breakdown controller is captured here because OnLoadComplete subscribes to it
            // and Finish unsubscribes from it, so Init must run before either.
            mainVehicleBreakdownController = vehicleService.MainVehicle.BreakdownController;

            orchestrator.OnLoadComplete += OnLoadComplete;
        }

        private void StartFeelingOutput()
        {
            hardwareConnection.StartFeelingOutput();

            hardwareConnection.SetDefaultFeeling();

            hardwareConnection.PlatformToInitialPosition();
        }

        public override void UpdateHardwareFeedback()
        {
            UpdateSelfAlignmentWheel();

            UpdatePlatformInertia();
            UpdatePlatformVibration();
            UpdateRotation();            

            UpdatePedalsVibration();
        }

        private void UpdateSelfAlignmentWheel()
        {
            // The absolute value drops the torque direction, so -0.4 and 0.4 both give an
            // intensity of 0.4.
            var intensity = Mathf.Abs(mainVehicleSensorController.SelfAlignmentTorqueNormalized);
            hardwareConnection.UpdateSelfAligningTorque(intensity);
        }

        private void UpdatePlatformInertia()
        {
            var acceleration = mainVehicleSensorController.AccelerationNormalized;
            hardwareConnection.SetPlatformAcceleration(acceleration);
        }

        private void UpdatePlatformVibration()
        {
            var groundIntensity = mainVehicleSensorController.GroundVibrationNormalized;
            var engineIntensity = mainVehicleSensorController.EngineVibrationNormalized;

            // Exactly one rumble call is made per update. With the default boundary 0.3, ground
            // 0.5 sends RumbleOnRoughTerrain(0.5), while ground 0.2 with engine 0.7 sends
            // RumbleOnSmoothTerrain(0.7); a value equal to the boundary takes the smooth branch.
            if (groundIntensity > groundVibrationMinBoundary)
            {
                hardwareConnection.RumbleOnRoughTerrain(groundIntensity);
            }
            else
            {
                hardwareConnection.RumbleOnSmoothTerrain(engineIntensity);
            }
        }

        private void UpdateRotation()
        {
            var rotation = mainVehicleSensorController.RotationNormalized;
            hardwareConnection.SetPlatformRotation(rotation);
        }

        private void UpdatePedalsVibration()
        {
            var vibration = mainVehicleSensorController.AbsVibrationNormalized;
            hardwareConnection.RumbleBrakePedal(vibration);
        }

        private void OnLoadComplete()
        {
            // Respawn events are only hooked after load, so a spawn before it doesn't reset the
            // hardware.
            vehicleService.OnCompletedSpawn += OnCompletedVehicleRespawn;
            
            mainVehicleBreakdownController.OnToggled += OnBreakdownToggled;

            isLoadCompleted = true;

            StartFeelingOutput();
            // Calling the respawn handler directly clears isReady and zeroes rotation and rumble,
            // so the first session starts from the same state as after a respawn.
            OnCompletedVehicleRespawn();
        }

        private void OnBreakdownToggled(Breakdown.Breakdown breakdown)
        {
            if (breakdown.Id == Id.ClutchBroken)
            {
                // Passing IsBrokenDown lets the same event lock the hardware when the breakdown
                // starts and unlock it on repair; other breakdown ids are ignored.
                hardwareConnection.LockGearbox(breakdown.IsBrokenDown);
            }

            if (breakdown.Id == Id.SteeringBroken)
            {
                hardwareConnection.LockSteering(breakdown.IsBrokenDown);
            }
        }

        private void OnCompletedVehicleRespawn()
        {
            // Clearing the latch makes IsReady re-check every condition, including suspension
            // stability, after a respawn.
            isReady = false;
            ResetForceFeedback();
        }

        protected override bool IsReady()
        {
            // Once all four conditions hold, the result is latched: later suspension instability
            // doesn't turn it off until a respawn or Finish clears isReady.
            if (!isReady)
            {
                isReady = isLoadCompleted
                    && vehicleService.IsServiceReady
                    && hardwareConnection.IsServiceReady
                    && mainVehicleSensorController.IsSuspensionStable;
            }
            return isReady;
        }

        public void ResetForceFeedback()
        {
            hardwareConnection.SetPlatformRotation(Vector3.zero);
            hardwareConnection.StopRumbling();
        }

        public override void Finish()
        {
            // Removing handlers that were never added is harmless in C#, so Finish also works when
            // the load never completed.
            orchestrator.OnLoadComplete -= OnLoadComplete;
            vehicleService.OnCompletedSpawn -= OnCompletedVehicleRespawn;
            mainVehicleBreakdownController.OnToggled -= OnBreakdownToggled;

            ResetForceFeedback();

            isLoadCompleted = false;
            isReady = false;
        }

        /// <summary>
        /// These public methods pass their arguments straight to the hardware connection, without
        /// checks or readiness gating.
        /// </summary>
        public void RumbleOnRoughTerrain(float intensty) 
        {
            hardwareConnection.RumbleOnRoughTerrain(intensty);
        }

        public void SetWheelVibration(float intensity)
        {
            hardwareConnection.SetWheelVibration(intensity);
        }

        public void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
        {
            hardwareConnection.UpdateFBBDynamic(speed, leftLateralForce, leftShock, rightLateralForce, rightShock);
        }

        public void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType)
        {
            hardwareConnection.UpdateFBBWheel(leftPressure, rightPressure, wheelType);
        }

        public void UpdateRoad(float friction, float rugosity)
        {
            hardwareConnection.UpdateRoad(friction, rugosity);
        }
        
        public void SetDefaultFeeling()
        {
            hardwareConnection.SetDefaultFeeling();
        }
    }
}
