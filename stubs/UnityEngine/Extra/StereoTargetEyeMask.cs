// Stand-in for Unity's StereoTargetEyeMask: the eyes of a headset a camera renders to (None: the plain display).
namespace UnityEngine
{
    public enum StereoTargetEyeMask
    {
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3
    }
}
