// Stand-in for Unity's Camera: a component holding the settings set on it (display, viewport, headset eyes); nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int targetDisplay { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public StereoTargetEyeMask stereoTargetEye { get; set; } = StereoTargetEyeMask.Both;
    }
}
