using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The simulator's outputs to its hardware: the named signals go to the cockpit's Babel board (SMKBabel). The
    /// code holds no driver of a motion platform or of force feedback, so nothing takes those outputs: they are
    /// accepted and go nowhere.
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
        }

        public void SetDefaultFeeling()
        {
        }

        public void PlatformToInitialPosition()
        {
        }

        public void SetPlatformAcceleration(Vector3 normalizedAcceleration)
        {
        }

        public void SetPlatformRotation(Vector3 normalizedRotation)
        {
        }

        public void UpdateSelfAligningTorque(float intensity)
        {
        }

        public void RumbleOnRoughTerrain(float intensity)
        {
        }

        public void RumbleOnSmoothTerrain(float intensity)
        {
        }

        public void RumbleBrakePedal(float intensity)
        {
        }

        public void StopRumbling()
        {
        }

        public void SetWheelVibration(float intensity)
        {
        }

        public void LockGearbox(bool locked)
        {
        }

        public void LockSteering(bool locked)
        {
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
