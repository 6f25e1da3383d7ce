// Stand-in for The Knights of Unity's LineRendererPro: builds a flat ribbon mesh through a list of points (width and colour per point) into the GameObject's MeshFilter, and its MeshCollider when there is one.
using System.Collections.Generic;
using UnityEngine;

namespace TheKnightsOfUnity.LineRendererPro
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class LineRendererPro : MonoBehaviour
    {
        public struct LinePoint
        {
            public Vector3 position;
            public float width;
            public Color color;
        }

        public List<LinePoint> linePoints = new List<LinePoint>();

        /// <summary>Also builds the back faces, so the ribbon shows from below.</summary>
        public bool doubleSided;

        /// <summary>Joins the last point back to the first.</summary>
        public bool loop;

        /// <summary>Points are in the GameObject's local space (true, the default) or in world space (false).</summary>
        public bool useLocalSpace = true;

        private bool _dirty;
        private Mesh _mesh;

        /// <summary>Rebuilds the mesh on the next LateUpdate.</summary>
        public void SetDirty()
        {
            _dirty = true;
        }

        private void LateUpdate()
        {
            if (_dirty)
            {
                UpdateMesh();
            }
        }

        /// <summary>Builds the ribbon now: two vertices per point, across the line, width apart.</summary>
        public void UpdateMesh()
        {
            _dirty = false;
            if (_mesh == null)
            {
                _mesh = new Mesh();
                _mesh.name = name + "_Line";
            }
            _mesh.Clear();

            int count = linePoints.Count;
            if (count >= 2)
            {
                var vertices = new Vector3[count * 2];
                var colors = new Color[count * 2];
                for (int i = 0; i < count; i++)
                {
                    Vector3 position = ToLocal(linePoints[i].position);
                    Vector3 previous = i > 0 ? ToLocal(linePoints[i - 1].position) : loop ? ToLocal(linePoints[count - 1].position) : position;
                    Vector3 next = i < count - 1 ? ToLocal(linePoints[i + 1].position) : loop ? ToLocal(linePoints[0].position) : position;
                    Vector3 direction = (next - previous).normalized;
                    Vector3 side = Vector3.Cross(Vector3.up, direction).normalized * (linePoints[i].width * 0.5f);
                    vertices[i * 2] = position - side;
                    vertices[i * 2 + 1] = position + side;
                    colors[i * 2] = linePoints[i].color;
                    colors[i * 2 + 1] = linePoints[i].color;
                }

                int segments = loop ? count : count - 1;
                var triangles = new List<int>(segments * (doubleSided ? 12 : 6));
                for (int s = 0; s < segments; s++)
                {
                    int a = s * 2;
                    int b = ((s + 1) % count) * 2;
                    triangles.AddRange(new[] { a, b, a + 1, a + 1, b, b + 1 });
                    if (doubleSided)
                    {
                        triangles.AddRange(new[] { a, a + 1, b, a + 1, b + 1, b });
                    }
                }
                _mesh.vertices = vertices;
                _mesh.colors = colors;
                _mesh.triangles = triangles.ToArray();
                _mesh.RecalculateNormals();
                _mesh.RecalculateBounds();
            }

            var filter = GetComponent<MeshFilter>();
            if (filter != null)
            {
                filter.sharedMesh = _mesh;
            }
            var meshCollider = GetComponent<MeshCollider>();
            if (meshCollider != null)
            {
                meshCollider.sharedMesh = _mesh;
            }
        }

        private Vector3 ToLocal(Vector3 point)
        {
            return useLocalSpace ? point : transform.InverseTransformPoint(point);
        }
    }
}
