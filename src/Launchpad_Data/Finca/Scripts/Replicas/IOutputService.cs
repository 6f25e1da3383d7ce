using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The simulator's outputs to its hardware: the motion platform, the force feedback of wheel and pedals, the
    /// locks of gear lever and steering, and named signals of the cockpit board (Babel).
    /// </summary>
    public interface IOutputService : IService
    {
        void StartFeelingOutput();

        void SetDefaultFeeling();

        void PlatformToInitialPosition();

        /// <summary>Acceleration felt by the trainee, each axis -1..1.</summary>
        void SetPlatformAcceleration(Vector3 normalizedAcceleration);

        /// <summary>Pitch, yaw and roll of the platform, each -1..1.</summary>
        void SetPlatformRotation(Vector3 normalizedRotation);

        void UpdateSelfAligningTorque(float intensity);

        void RumbleOnRoughTerrain(float intensity);

        void RumbleOnSmoothTerrain(float intensity);

        void RumbleBrakePedal(float intensity);

        void StopRumbling();

        void SetWheelVibration(float intensity);

        void LockGearbox(bool locked);

        void LockSteering(bool locked);

        void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock);

        void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType);

        void UpdateRoad(float friction, float rugosity);

        /// <summary>Sets a named output signal of the cockpit board.</summary>
        void WriteValue(string signal, float value);
    }
}
