using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// One square tile of a DeformableMeshZone: a Num_X x Num_Y grid of vertices (row along x, column along z) whose
    /// heights are read from the zone's shared vertex array. Keeps a high resolution mesh (drawn and collided) and a
    /// half resolution copy for the zone's LOD, tints worked vertices and refreshes its collider and normals.
    /// </summary>
    public class MeshController : MonoBehaviour, IDisposable
    {
        public int Num_X;
        public int Num_Y;
        public int Mesh_ID;
        public float Length_X;
        public float Width_Y;
        public int Tiles;
        public int MaxVisualFrame = 10;
        public int MaxColFrame = 10;
        public float NormalsRecalculateTime = 10;
        public float ColorModFactor = 0.25f;

        public bool dirty;
        public bool normalsDirty;
        public int visualFrame;
        public float totalSandManipulated;
        public List<MeshController> mNeighbors = new List<MeshController>();
        public Vector3[] vertices;

        public Color untouchedColor = Color.white;
        public Color manipulatedColor = new Color(0.75f, 0.65f, 0.5f, 1f);

        private DeformableMeshZone _zone;
        private int _offsetCol;
        private int _offsetRow;
        private Mesh _mesh;
        private Mesh _lowResMesh;
        private Color[] _colors;
        private MeshFilter _highResMeshFilter;
        private MeshFilter _lowResMeshFilter;
        private Material _graphicMaterial;
        private PhysicMaterial _physicMaterial;
        private int _colFrame;
        private float _lastNormalsTime;

        public MeshFilter HighResMeshFilter => _highResMeshFilter;
        public MeshFilter LowResMeshFilter => _lowResMeshFilter;

        public Material GraphicMaterial
        {
            get => _graphicMaterial;
            set
            {
                _graphicMaterial = value;
                foreach (MeshRenderer meshRenderer in GetComponentsInChildren<MeshRenderer>(true))
                {
                    meshRenderer.sharedMaterial = value;
                }
            }
        }

        public PhysicMaterial PhysicMaterial
        {
            get => _physicMaterial;
            set
            {
                _physicMaterial = value;
                MeshCollider meshCollider = GetComponent<MeshCollider>();
                if (meshCollider != null)
                {
                    meshCollider.sharedMaterial = value;
                }
            }
        }

        public MeshFilter getHighResMeshFilter()
        {
            return _highResMeshFilter;
        }

        public void Set_Dirty(bool value)
        {
            dirty = value;
        }

        /// <summary>
        /// Builds the tile's meshes from the zone's vertex array, starting at the given column (z) and row (x) of it.
        /// </summary>
        public void Initialize(ref float[,] vertexArray, ref VextexModification[,] vertexModified, int offsetCol, int offsetRow, DeformableMeshZone zone)
        {
            _zone = zone;
            _offsetCol = offsetCol;
            _offsetRow = offsetRow;

            vertices = new Vector3[Num_X * Num_Y];
            _colors = new Color[vertices.Length];
            Vector2[] uv = new Vector2[vertices.Length];
            for (int row = 0; row < Num_X; row++)
            {
                for (int col = 0; col < Num_Y; col++)
                {
                    int v = row * Num_Y + col;
                    vertices[v] = new Vector3(row * Length_X, vertexArray[_offsetCol + col, _offsetRow + row], col * Width_Y);
                    uv[v] = new Vector2(row / (float)(Num_X - 1), col / (float)(Num_Y - 1));
                    _colors[v] = untouchedColor;
                }
            }

            _mesh = new Mesh();
            _mesh.name = "DeformableTile" + Mesh_ID;
            _mesh.vertices = vertices;
            _mesh.uv = uv;
            _mesh.colors = _colors;
            _mesh.triangles = BuildTriangles(Num_X, Num_Y);
            _mesh.RecalculateNormals();
            _mesh.RecalculateBounds();

            _highResMeshFilter = GetComponent<MeshFilter>();
            if (_highResMeshFilter == null)
            {
                _highResMeshFilter = gameObject.AddComponent<MeshFilter>();
            }
            if (GetComponent<MeshRenderer>() == null)
            {
                gameObject.AddComponent<MeshRenderer>();
            }
            _highResMeshFilter.sharedMesh = _mesh;
            // The filter's own copy, so that what reads and draws it through MeshFilter.mesh (VehicleSteamroller) sees the tile
            _mesh = _highResMeshFilter.mesh;

            MeshCollider meshCollider = GetComponent<MeshCollider>();
            if (meshCollider == null)
            {
                meshCollider = gameObject.AddComponent<MeshCollider>();
            }
            meshCollider.sharedMesh = _mesh;

            GameObject lowRes = new GameObject("LowRes");
            lowRes.transform.parent = transform;
            lowRes.transform.localPosition = Vector3.zero;
            _lowResMeshFilter = lowRes.AddComponent<MeshFilter>();
            lowRes.AddComponent<MeshRenderer>();
            _lowResMesh = new Mesh();
            _lowResMesh.name = "DeformableTileLow" + Mesh_ID;
            _lowResMeshFilter.sharedMesh = _lowResMesh;
            UpdateLowRes();

            _lastNormalsTime = Time.time;
        }

        /// <summary>
        /// Reads the tile's heights and tints from the zone's arrays into the meshes; clears the dirty flag.
        /// </summary>
        public void mUpdate(ref float[,] vertexArray, ref VextexModification[,] vertexModified)
        {
            dirty = false;
            if (_mesh == null || vertexArray == null)
            {
                return;
            }

            for (int row = 0; row < Num_X; row++)
            {
                for (int col = 0; col < Num_Y; col++)
                {
                    int v = row * Num_Y + col;
                    vertices[v].y = vertexArray[_offsetCol + col, _offsetRow + row];
                    if (vertexModified != null)
                    {
                        Color target = Color.Lerp(untouchedColor, manipulatedColor, vertexModified[_offsetCol + col, _offsetRow + row].actualValue);
                        _colors[v] = Color.Lerp(_colors[v], target, ColorModFactor);
                    }
                }
            }
            ApplyVertices();

            // Every MaxVisualFrame updates the seams with the neighbour tiles are shaded again
            visualFrame++;
            if (visualFrame >= MaxVisualFrame)
            {
                visualFrame = 0;
                foreach (MeshController neighbor in mNeighbors)
                {
                    if (neighbor != null)
                    {
                        neighbor.normalsDirty = true;
                    }
                }
            }

            if (Time.time - _lastNormalsTime >= NormalsRecalculateTime)
            {
                normalsDirty = true;
            }
        }

        public void NormalsUpdate()
        {
            if (_mesh == null)
            {
                return;
            }
            _mesh.RecalculateNormals();
            _lowResMesh.RecalculateNormals();
            _lastNormalsTime = Time.time;
            normalsDirty = false;
        }

        /// <summary>
        /// Sets the tile's heights from a status received from the simulator (one height per vertex).
        /// </summary>
        public void UpdateMeshByVertexArray(float[] heightsArray)
        {
            if (heightsArray == null || vertices == null)
            {
                return;
            }
            int count = Mathf.Min(heightsArray.Length, vertices.Length);
            for (int v = 0; v < count; v++)
            {
                vertices[v].y = heightsArray[v];
            }
            ApplyVertices();
            NormalsUpdate();
        }

        /// <summary>
        /// Moves the tile vertex at the given local position to a new height through the zone, counting the sand moved.
        /// </summary>
        public void SetPointInMesh(Vector3 vertex, float newHeight, bool smooth, bool _isBehaviourInsideContainer = false)
        {
            int row = Mathf.Clamp(Mathf.RoundToInt(vertex.x / Length_X), 0, Num_X - 1);
            int col = Mathf.Clamp(Mathf.RoundToInt(vertex.z / Width_Y), 0, Num_Y - 1);
            totalSandManipulated += _zone.SetPoint(Mesh_ID, row * Num_Y + col, newHeight, smooth);
            dirty = true;
        }

        /// <summary>
        /// Levels the given tile vertices (local positions): each is pulled towards their mean height by the factor
        /// (0 = untouched, 1 = flat), so the sand under a roller is flattened without creating or removing much of it.
        /// </summary>
        public void CrumbleMesh(List<Vector3> vertexes, float factor)
        {
            if (vertexes == null || vertexes.Count == 0 || _zone == null)
            {
                return;
            }
            float mean = 0f;
            foreach (Vector3 vertex in vertexes)
            {
                mean += vertex.y;
            }
            mean /= vertexes.Count;
            factor = Mathf.Clamp01(factor);
            foreach (Vector3 vertex in vertexes)
            {
                float newHeight = Mathf.Lerp(vertex.y, mean, factor);
                if (!Mathf.Approximately(newHeight, vertex.y))
                {
                    SetPointInMesh(vertex, newHeight, true);
                }
            }
        }

        public void Dispose()
        {
            mNeighbors.Clear();
            vertices = null;
            _colors = null;
            if (_mesh != null)
            {
                Destroy(_mesh);
                Destroy(_lowResMesh);
            }
            _mesh = null;
            _lowResMesh = null;
        }

        private void ApplyVertices()
        {
            _mesh.vertices = vertices;
            _mesh.colors = _colors;
            _mesh.RecalculateBounds();

            // The collider follows every MaxColFrame updates
            _colFrame++;
            if (_colFrame >= MaxColFrame)
            {
                _colFrame = 0;
                MeshCollider meshCollider = GetComponent<MeshCollider>();
                if (meshCollider != null)
                {
                    meshCollider.sharedMesh = null;
                    meshCollider.sharedMesh = _mesh;
                }
            }
            UpdateLowRes();
        }

        // Half resolution copy: every other vertex, keeping the last row and column so the tile edges still meet
        private void UpdateLowRes()
        {
            List<int> rows = Steps(Num_X);
            List<int> cols = Steps(Num_Y);
            Vector3[] lowVertices = new Vector3[rows.Count * cols.Count];
            for (int r = 0; r < rows.Count; r++)
            {
                for (int c = 0; c < cols.Count; c++)
                {
                    lowVertices[r * cols.Count + c] = vertices[rows[r] * Num_Y + cols[c]];
                }
            }
            bool rebuild = _lowResMesh.vertexCount != lowVertices.Length;
            _lowResMesh.vertices = lowVertices;
            if (rebuild)
            {
                _lowResMesh.triangles = BuildTriangles(rows.Count, cols.Count);
                _lowResMesh.RecalculateNormals();
            }
            _lowResMesh.RecalculateBounds();
        }

        private static List<int> Steps(int count)
        {
            List<int> steps = new List<int>();
            for (int i = 0; i < count - 1; i += 2)
            {
                steps.Add(i);
            }
            steps.Add(count - 1);
            return steps;
        }

        private static int[] BuildTriangles(int numRows, int numCols)
        {
            int[] triangles = new int[(numRows - 1) * (numCols - 1) * 6];
            int t = 0;
            for (int row = 0; row < numRows - 1; row++)
            {
                for (int col = 0; col < numCols - 1; col++)
                {
                    int v = row * numCols + col;
                    triangles[t++] = v;
                    triangles[t++] = v + 1;
                    triangles[t++] = v + numCols;
                    triangles[t++] = v + 1;
                    triangles[t++] = v + numCols + 1;
                    triangles[t++] = v + numCols;
                }
            }
            return triangles;
        }
    }
}
