// Stand-in for Unity's RenderTexture: a render target that keeps its size, format and settings, and what it holds:
// the value it was cleared to (a camera's clear value) or the pixels copied into it (Graphics.Blit).
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }

    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }

    public class RenderTexture : Texture
    {
        bool created;
        Color fill;
        Color[] pixels;

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
            : this(width, height, depth, format)
        {
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;
        public bool enableRandomWrite { get; set; }
        public bool IsCreated() => created;

        public bool Create()
        {
            created = true;
            return true;
        }

        public void Release() => created = false;

        public void DiscardContents()
        {
        }

        internal void Clear(Color color)
        {
            fill = color;
            pixels = null;
        }

        internal Color GetPixel(int x, int y) =>
            pixels == null || pixels.Length == 0 ? fill : pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        // Copies the source over the whole texture (nearest pixel where the sizes differ).
        internal void CopyFrom(Texture source)
        {
            if (source is RenderTexture rt && rt.pixels == null)
            {
                Clear(rt.fill);
                return;
            }

            var copy = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int sx = x * source.width / width, sy = y * source.height / height;
                    copy[y * width + x] = source is RenderTexture r ? r.GetPixel(sx, sy) : source is Texture2D t ? t.GetPixel(sx, sy) : Color.clear;
                }

            pixels = copy;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) =>
            new RenderTexture(width, height, depthBuffer, format);

        public static void ReleaseTemporary(RenderTexture temp) => temp?.Release();
    }
}
