// Stand-in for Unity's Terrain and TerrainData: a heightmap (normalized heights scaled by the data's size) with real
// height sampling; the terrain's drawing settings are kept as set and nothing is drawn.
namespace UnityEngine
{
    public class TerrainData : Object
    {
        int resolution = 33;
        float[,] heights = new float[33, 33];

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public int heightmapResolution
        {
            get => resolution;
            set { resolution = Mathf.Max(2, value); heights = new float[resolution, resolution]; }
        }

        public int heightmapWidth => resolution;
        public int heightmapHeight => resolution;

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var r = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) r[y, x] = heights[yBase + y, xBase + x];
            return r;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++) heights[yBase + y, xBase + x] = Mathf.Clamp01(values[y, x]);
        }

        public float GetHeight(int x, int y) => heights[Mathf.Clamp(y, 0, resolution - 1), Mathf.Clamp(x, 0, resolution - 1)] * size.y;

        // Bilinear height at normalized coordinates (0..1 across the terrain).
        public float GetInterpolatedHeight(float x, float y)
        {
            float fx = Mathf.Clamp01(x) * (resolution - 1), fy = Mathf.Clamp01(y) * (resolution - 1);
            int x0 = (int)fx, y0 = (int)fy, x1 = Mathf.Min(x0 + 1, resolution - 1), y1 = Mathf.Min(y0 + 1, resolution - 1);
            float tx = fx - x0, ty = fy - y0;
            float a = Mathf.Lerp(heights[y0, x0], heights[y0, x1], tx), b = Mathf.Lerp(heights[y1, x0], heights[y1, x1], tx);
            return Mathf.Lerp(a, b, ty) * size.y;
        }
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain => FindObjectOfType<Terrain>();
        public static Terrain[] activeTerrains => FindObjectsOfType<Terrain>();

        public TerrainData terrainData { get; set; }
        public bool drawHeightmap { get; set; } = true;
        public bool drawTreesAndFoliage { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public float heightmapPixelError { get; set; } = 5f;
        public float basemapDistance { get; set; } = 1000f;
        public float detailObjectDistance { get; set; } = 80f;
        public float detailObjectDensity { get; set; } = 1f;
        public float treeDistance { get; set; } = 5000f;
        public Material materialTemplate { get; set; }

        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null) return 0f;
            var local = worldPosition - transform.position;
            return terrainData.GetInterpolatedHeight(local.x / terrainData.size.x, local.z / terrainData.size.z);
        }

        public void Flush()
        {
        }
    }
}
