using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public partial class Accelerometer
    {
        Vector3 lastVelocity;

        /// <summary>World acceleration in m/s2, as sampled.</summary>
        [HideInInspector]
        public Vector3 acceleration;

        /// <summary>World acceleration after the noise filter.</summary>
        [HideInInspector]
        public Vector3 noiseFilteredAcceleration;

        /// <summary>World acceleration in g, each axis clamped to -1..1.</summary>
        [HideInInspector]
        public Vector3 accelerationNormalized;

        /// <summary>Acceleration in the vehicle's axes, m/s2.</summary>
        [HideInInspector]
        public Vector3 localAcceleration;

        /// <summary>Acceleration in the vehicle's axes, each axis -1..1.</summary>
        [HideInInspector]
        public Vector3 localAccelerationNormalized;
    }
}
