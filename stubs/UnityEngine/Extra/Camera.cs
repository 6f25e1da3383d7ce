// Stand-in for Unity's Camera: a component holding the settings set on it (display, viewport, headset eyes, culling mask) and casting rays through screen points; nothing is rendered.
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
        public int cullingMask { get; set; } = -1;

        // Perspective projection through the pixel position (x, y) of the screen, starting on the near plane
        public Ray ScreenPointToRay(Vector3 position)
        {
            float width = Screen.width * rect.width, height = Screen.height * rect.height;
            float x = width > 0f ? (position.x - Screen.width * rect.x) / width * 2f - 1f : 0f;
            float y = height > 0f ? (position.y - Screen.height * rect.y) / height * 2f - 1f : 0f;
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = height > 0f ? width / height : 1f;
            Vector3 direction = (transform.forward + transform.right * (x * tanHalf * aspect) + transform.up * (y * tanHalf)).normalized;
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }
    }
}
