namespace TellaDor.Services
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Placement of one camera of a logic camera layer inside a vehicle: field of view, local position and local orientation (euler angles).
    /// </summary>
    [Serializable]
    public class CameraData
    {
        /// <summary>
        /// The vertical field of view of the camera, in degrees.
        /// </summary>
        public float fieldOfView = 60f;

        /// <summary>
        /// The local position of the camera under its layer.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// The local orientation of the camera, as euler angles in degrees.
        /// </summary>
        public Vector3 orientation;
    }
}
