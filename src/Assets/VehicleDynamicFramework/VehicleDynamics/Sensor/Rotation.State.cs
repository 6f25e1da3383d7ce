using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public partial class Rotation
    {
        /// <summary>Pitch, yaw and roll (degrees) read as full scale (1) by the normalized rotation.</summary>
        public Vector3 maxAngles = new Vector3(30f, 180f, 30f);

        /// <summary>Bias of the non-linear response of each axis (0.5 = linear).</summary>
        public Vector3 nonLinearBias;

        /// <summary>Pitch, yaw and roll in degrees, -180..180.</summary>
        [HideInInspector]
        public Vector3 rotationRaw;

        /// <summary>Pitch, yaw and roll, each -1..1.</summary>
        [HideInInspector]
        public Vector3 rotationNormalized;
    }
}
