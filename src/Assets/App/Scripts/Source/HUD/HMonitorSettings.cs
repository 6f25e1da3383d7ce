using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Settings the monitor settings popup edits for one monitor: the offset of its position and of its scale.
    /// </summary>
    [System.Serializable]
    public class HMonitorSettings
    {
        public int monitor;
        public Vector3 offsetPosition;
        public Vector3 offsetScale;
    }
}
