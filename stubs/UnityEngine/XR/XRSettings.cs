// Stand-in for Unity's XRSettings: the XR settings of a desktop with no headset: no XR device is loaded, so XR
// stays disabled (turning it on without a loaded device leaves it off, as Unity does).
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        private static bool xrEnabled;

        /// <summary>Whether XR rendering is on: never without a loaded device.</summary>
        public static bool enabled
        {
            get { return xrEnabled; }
            set { xrEnabled = value && !string.IsNullOrEmpty(loadedDeviceName); }
        }

        /// <summary>The XR device loaded: none ("").</summary>
        public static string loadedDeviceName
        {
            get { return string.Empty; }
        }
    }
}
