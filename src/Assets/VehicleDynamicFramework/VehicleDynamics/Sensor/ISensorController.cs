using UnityEngine;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// What the vehicle's sensors read (accelerometer, rotation, speed, vibrations, self-aligning torque), most of it
    /// normalized for the motion platform, force feedback and sounds.
    /// </summary>
    public interface ISensorController
    {
        /// <summary>Local acceleration, each axis -1..1.</summary>
        Vector3 AccelerationNormalized { get; }

        /// <summary>Pitch, yaw and roll, each -1..1.</summary>
        Vector3 RotationNormalized { get; }

        /// <summary>Pitch, yaw and roll, degrees.</summary>
        Vector3 RotationRaw { get; }

        float SpeedNormalized { get; }

        float SpeedInKmPerHour { get; }

        float EngineVibrationNormalized { get; }

        float GroundVibrationNormalized { get; }

        /// <summary>The brake pedal pulsing while the ABS acts, 0..1.</summary>
        float AbsVibrationNormalized { get; }

        /// <summary>Torque of the steered wheels on the steering wheel, -1..1.</summary>
        float SelfAlignmentTorqueNormalized { get; }

        /// <summary>The suspension has settled since the vehicle was placed (the readings can be trusted).</summary>
        bool IsSuspensionStable { get; }

        /// <summary>Kilometres travelled since the vehicle was placed (the odometer's trip).</summary>
        float TravelledKilometers { get; }

        /// <summary>The odometer's reading, kilometres.</summary>
        float OdometerKilometers { get; }

        /// <summary>Seconds spent moving since the vehicle was placed.</summary>
        float TravelTimeInSeconds { get; }
    }
}
