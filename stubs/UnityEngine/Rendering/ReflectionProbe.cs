// Stand-in for Unity's ReflectionProbe: a component keeping its mode and capture settings; RenderProbe renders
// nothing and returns a finished render id.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class ReflectionProbe : Behaviour
    {
        int nextRender = 1;

        public ReflectionProbeMode mode { get; set; }
        public ReflectionProbeRefreshMode refreshMode { get; set; }
        public ReflectionProbeTimeSlicingMode timeSlicingMode { get; set; }
        public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
        public Vector3 center { get; set; }
        public float intensity { get; set; } = 1f;
        public int resolution { get; set; } = 128;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool hdr { get; set; } = true;
        public int cullingMask { get; set; } = -1;
        public Texture customBakedTexture { get; set; }
        public Texture texture => customBakedTexture;
        public Bounds bounds => new Bounds(transform.position + center, size);

        public int RenderProbe() => RenderProbe(null);
        public int RenderProbe(RenderTexture targetTexture) => nextRender++;
        public bool IsFinishedRendering(int renderId) => true;
    }
}
