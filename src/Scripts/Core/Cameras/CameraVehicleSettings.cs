namespace TellaDor.Services
{
    using System.Collections.Generic;
    using TellaDor.Services.AWSCamera;
    using UnityEngine;

    /// <summary>
    /// Driving cameras a vehicle brings with it: the logic camera settings (one per LOGIC_CAMERAS type) and the camera
    /// behaviours (one per CAMERA_BEHAVIOUR) that replace the scene's defaults when the lists are not empty.
    /// </summary>
    public class CameraVehicleSettings : ScriptableObject
    {
        /// <summary>
        /// The vehicle's logic camera settings.
        /// </summary>
        public List<LogicCameraSetting> CameraSettings = new List<LogicCameraSetting>();

        /// <summary>
        /// The vehicle's camera behaviours.
        /// </summary>
        public List<AbstractCameraBehaviourData> BehaviourData = new List<AbstractCameraBehaviourData>();
    }
}
