using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The simulator's outputs to its hardware: the feelings go to the motion platform (acceleration, rotation,
    /// rumble) and to the force-feedback devices (wheel torque and vibration, brake pedal vibration, steering and gear
    /// lever locks), the named signals to the cockpit's Babel board (SMKBabel).
    /// </summary>
    public class OutputService : IOutputService
    {
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public string ServiceName
        {
            get { return GetType().ToString(); }
        }

        /// <summary>
        /// The outputs take values at any time: the service is ready from the start.
        /// </summary>
        public bool IsServiceReady
        {
            get { return true; }
        }

        public void StartFeelingOutput()
        {
            MotionPlatform.Start();
        }

        public void SetDefaultFeeling()
        {
            ForceFeedback.SetDefault();
        }

        public void PlatformToInitialPosition()
        {
            MotionPlatform.Home();
        }

        public void SetPlatformAcceleration(Vector3 normalizedAcceleration)
        {
            MotionPlatform.Acceleration = normalizedAcceleration;
        }

        public void SetPlatformRotation(Vector3 normalizedRotation)
        {
            MotionPlatform.Rotation = normalizedRotation;
        }

        public void UpdateSelfAligningTorque(float intensity)
        {
            ForceFeedback.SelfAligningTorque = intensity;
        }

        public void RumbleOnRoughTerrain(float intensity)
        {
            MotionPlatform.SetRumble(intensity, true);
        }

        public void RumbleOnSmoothTerrain(float intensity)
        {
            MotionPlatform.SetRumble(intensity, false);
        }

        public void RumbleBrakePedal(float intensity)
        {
            ForceFeedback.BrakePedalVibration = intensity;
        }

        public void StopRumbling()
        {
            MotionPlatform.SetRumble(0f, false);
        }

        public void SetWheelVibration(float intensity)
        {
            ForceFeedback.WheelVibration = intensity;
        }

        public void LockGearbox(bool locked)
        {
            ForceFeedback.GearboxLocked = locked;
        }

        public void LockSteering(bool locked)
        {
            ForceFeedback.SteeringLocked = locked;
        }

        public void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
        {
        }

        public void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType)
        {
        }

        public void UpdateRoad(float friction, float rugosity)
        {
        }

        public void WriteValue(string signal, float value)
        {
            SMKBabel.setValue_SMKBabel(signal, value);
        }
    }
}
