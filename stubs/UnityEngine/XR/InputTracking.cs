// Stand-in for Unity's InputTracking: the head tracking of a desktop with no headset: nothing is tracked, so
// recentering has nothing to reset.
namespace UnityEngine.XR
{
    public static class InputTracking
    {
        /// <summary>Makes the headset's current pose the origin: there is no headset.</summary>
        public static void Recenter()
        {
        }
    }
}
