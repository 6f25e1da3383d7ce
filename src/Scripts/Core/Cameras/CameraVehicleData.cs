namespace TellaDor.Services
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Camera layout a vehicle asks for: one <see cref="CameraData"/> per camera of each logic camera layer, by camera index.
    /// When the vehicle brings it, the logic camera places its cameras with it instead of splitting the field of view evenly.
    /// </summary>
    public class CameraVehicleData : ScriptableObject
    {
        /// <summary>
        /// The placement of each camera, by camera index.
        /// </summary>
        public List<CameraData> cameras = new List<CameraData>();

        /// <summary>
        /// Gets the placement of the camera with that index; the last one given serves the cameras past the end of the list.
        /// </summary>
        /// <param name="index">The camera index inside its layer.</param>
        /// <returns>The camera placement, or a default one when the vehicle gives none.</returns>
        public CameraData GetData(int index)
        {
            if (this.cameras == null || this.cameras.Count == 0)
            {
                return new CameraData();
            }

            return this.cameras[Mathf.Clamp(index, 0, this.cameras.Count - 1)];
        }
    }
}
