// Stand-in for Unity's XRDevice: the head-mounted device of a desktop with no headset: none is present.
namespace UnityEngine.XR
{
    public static class XRDevice
    {
        /// <summary>Whether a headset is connected: no.</summary>
        public static bool isPresent
        {
            get { return false; }
        }

        /// <summary>The headset's model name: none ("").</summary>
        public static string model
        {
            get { return string.Empty; }
        }
    }
}
