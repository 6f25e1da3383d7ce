using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Wraps the Unity Terrain of a deformable terrain: gives its heightmap as [x, z] samples (normalized heights),
    /// its size and bounds, keeps its collider in step and restores the heights it had when the scene started.
    /// </summary>
    [RequireComponent(typeof(Terrain))]
    public class TerrainWrapper : MonoBehaviour
    {
        private Terrain _terrain;
        private float[,] _initialHeights;   // [z, x] as Unity keeps them
        private float _colliderBuffer;
        private bool _heightsChanged;

        private TerrainData Data
        {
            get
            {
                if (_terrain == null)
                {
                    _terrain = GetComponent<Terrain>();
                }
                if (_terrain.terrainData == null)
                {
                    _terrain.terrainData = new TerrainData();
                }
                if (_initialHeights == null)
                {
                    _initialHeights = _terrain.terrainData.GetHeights(0, 0, _terrain.terrainData.heightmapResolution, _terrain.terrainData.heightmapResolution);
                }
                return _terrain.terrainData;
            }
        }

        public int GetWidthResolution()
        {
            return Data.heightmapResolution;
        }

        public int GetHeightResolution()
        {
            return Data.heightmapResolution;
        }

        public float GetSampleSizeX()
        {
            return Data.size.x / (Data.heightmapResolution - 1);
        }

        public float GetSampleSizeZ()
        {
            return Data.size.z / (Data.heightmapResolution - 1);
        }

        public float GetMaxHeight()
        {
            return Data.size.y;
        }

        /// <summary>
        /// The volume the terrain covers now in world space: its area, from the lowest to the highest sample.
        /// </summary>
        public Bounds GetBounds()
        {
            float min = float.MaxValue, max = float.MinValue;
            int res = Data.heightmapResolution;
            float[,] heights = Data.GetHeights(0, 0, res, res);
            for (int z = 0; z < res; z++)
            {
                for (int x = 0; x < res; x++)
                {
                    min = Mathf.Min(min, heights[z, x]);
                    max = Mathf.Max(max, heights[z, x]);
                }
            }
            Vector3 size = Data.size;
            Vector3 lower = transform.position + new Vector3(0f, min * size.y, 0f);
            Vector3 upper = transform.position + new Vector3(size.x, max * size.y, size.z);
            Bounds bounds = new Bounds();
            bounds.SetMinMax(lower, upper);
            return bounds;
        }

        /// <summary>
        /// The whole volume the terrain may ever fill (zero to maximum height), grown by the collider buffer.
        /// </summary>
        public Bounds GetMaximumBounds()
        {
            Vector3 size = Data.size;
            Bounds bounds = new Bounds();
            bounds.SetMinMax(transform.position - new Vector3(0f, _colliderBuffer, 0f), transform.position + size);
            return bounds;
        }

        /// <summary>
        /// Copy of the normalized heights indexed [x, z].
        /// </summary>
        public float[,] GetHeightsCopy()
        {
            int res = Data.heightmapResolution;
            float[,] heights = Data.GetHeights(0, 0, res, res);
            float[,] copy = new float[res, res];
            for (int z = 0; z < res; z++)
            {
                for (int x = 0; x < res; x++)
                {
                    copy[x, z] = heights[z, x];
                }
            }
            return copy;
        }

        public float GetHeight(int x, int z)
        {
            return Data.GetHeight(x, z) / Data.size.y;
        }

        public void SetHeight(int x, int z, float normalizedHeight)
        {
            Data.SetHeights(x, z, new float[,] { { normalizedHeight } });
            _heightsChanged = true;
        }

        /// <summary>
        /// Gives the terrain's collider the current heightmap; the buffer is how far the collider sits below the visual surface.
        /// </summary>
        public void UpdateCollider(float bufferSize)
        {
            _colliderBuffer = bufferSize;
            TerrainCollider terrainCollider = GetComponent<TerrainCollider>();
            if (terrainCollider != null)
            {
                terrainCollider.terrainData = Data;
            }
        }

        /// <summary>
        /// Refreshes the terrain's drawing (LOD) and vegetation after its heights changed.
        /// </summary>
        public void UpdateLODandVegetation()
        {
            if (!_heightsChanged)
            {
                return;
            }
            _heightsChanged = false;
            _terrain.Flush();
        }

        /// <summary>
        /// Restores the heights the terrain had when it was first read.
        /// </summary>
        public void Reset()
        {
            TerrainData data = Data;
            data.SetHeights(0, 0, _initialHeights);
            _heightsChanged = true;
            UpdateLODandVegetation();
        }
    }
}
