// Stand-in for Unity's Camera: a component holding the settings set on it (display, viewport, headset eyes, culling mask, clear flags, target texture...) and projecting between screen and world points; nothing is drawn. A camera renders
// each frame while it is enabled and active (the player loop, after LateUpdate, by depth) and when Render() is called:
// it culls (onPreCull, OnPreCull, its culling groups), then onPreRender / OnPreRender, "draws" (its image holds its
// clear value: the background colour, far depth in a depth texture), onPostRender / OnPostRender, and its image effects
// (OnRenderImage, one after the other, the last into the target texture).
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        public static CameraCallback onPreCull;
        public static CameraCallback onPreRender;
        public static CameraCallback onPostRender;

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

        // Perspective projection of a world point: x, y in 0..1 across the camera's view (of its aspect), z its distance in front of the camera
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(0.5f + local.x / (z * tanHalf * aspect) * 0.5f, 0.5f + local.y / (z * tanHalf) * 0.5f, local.z);
        }
    

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool useOcclusionCulling { get; set; } = true;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }

        // Per-layer cull distances (32 layers, 0 = use the far plane); Unity copies the array set
        float[] m_LayerCullDistances = new float[32];
        public float[] layerCullDistances
        {
            get => (float[])m_LayerCullDistances.Clone();
            set { m_LayerCullDistances = new float[32]; if (value != null) System.Array.Copy(value, m_LayerCullDistances, System.Math.Min(32, value.Length)); }
        }

        // Width / height; the pixel rectangle's unless set
        float m_Aspect;
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                float width = Screen.width * rect.width, height = Screen.height * rect.height;
                return height > 0f ? width / height : 1f;
            }
            set => m_Aspect = value;
        }

        // Renders the camera once by hand
        public void Render()
        {
            Draw();
        }

        // One render of the camera: its callbacks and messages and its culling groups' pass; nothing is drawn
        internal void Draw()
        {
            onPreCull?.Invoke(this);
            Send("OnPreCull");
            CullingGroup.Cull(this);
            onPreRender?.Invoke(this);
            Send("OnPreRender");
            var effects = GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled)
                .Select(b => (b, m: ImageEffect(b.GetType()))).Where(e => e.m != null).ToList();
            var image = effects.Count == 0 ? targetTexture : RenderTexture.GetTemporary(targetTexture?.width ?? Screen.width, targetTexture?.height ?? Screen.height);
            Clear(image);
            onPostRender?.Invoke(this);
            Send("OnPostRender");
            for (int i = 0; i < effects.Count; i++)
            {
                var destination = i == effects.Count - 1 ? targetTexture : RenderTexture.GetTemporary(image.width, image.height);
                try
                {
                    effects[i].m.Invoke(effects[i].b, new object[] { image, destination });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }

                image = destination;
            }
        }

        static readonly System.Collections.Generic.Dictionary<System.Type, MethodInfo> imageEffects = new System.Collections.Generic.Dictionary<System.Type, MethodInfo>();

        // The behaviour type's OnRenderImage(source, destination), if it has one (looked up once per type)
        static MethodInfo ImageEffect(System.Type type)
        {
            if (!imageEffects.TryGetValue(type, out var method))
            {
                imageEffects[type] = method = type.GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
            }

            return method;
        }

        void Clear(RenderTexture image)
        {
            if (image == null) return;
            if (image.format == RenderTextureFormat.Depth) image.Clear(Color.white);
            else if (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox) image.Clear(backgroundColor);
        }

        void Send(string message)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
            {
                StandIn.Engine.Invoke(behaviour, message, null);
            }
        }

        // Point at pixel (x, y) of the screen, position.z world units in front of the camera (perspective)
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float width = Screen.width * rect.width, height = Screen.height * rect.height;
            float x = width > 0f ? (position.x - Screen.width * rect.x) / width * 2f - 1f : 0f;
            float y = height > 0f ? (position.y - Screen.height * rect.y) / height * 2f - 1f : 0f;
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 offset = transform.forward + transform.right * (x * tanHalf * aspect) + transform.up * (y * tanHalf);
            return transform.position + offset * position.z;
        }
    }
}
