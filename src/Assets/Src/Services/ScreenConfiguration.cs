using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// One screen of the simulator: where it stands, the display it is on and its resolution.
    /// </summary>
    [System.Serializable]
    public class ScreenConfiguration
    {
        public enum ScreenPosition
        {
            Left,
            Center,
            Right,
            Eyes
        }

        public ScreenPosition screenPosition;
        public int displayIndex;
        public Vector2 resolution = new Vector2(1920, 1080);
    }
}
