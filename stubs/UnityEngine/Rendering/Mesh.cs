// Stand-in for Unity's Mesh: vertex, normal, uv, color and triangle arrays kept as set, with real bounds and
// normal recalculation; nothing is uploaded to a GPU.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class Mesh : Object
    {
        Vector3[] verticesValue = new Vector3[0];
        Vector3[] normalsValue = new Vector3[0];
        Vector4[] tangentsValue = new Vector4[0];
        Vector2[] uvValue = new Vector2[0];
        Vector2[] uv2Value = new Vector2[0];
        Color[] colorsValue = new Color[0];
        readonly List<int[]> submeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices { get => (Vector3[])verticesValue.Clone(); set => verticesValue = Copy(value); }
        public Vector3[] normals { get => (Vector3[])normalsValue.Clone(); set => normalsValue = Copy(value); }
        public Vector4[] tangents { get => (Vector4[])tangentsValue.Clone(); set => tangentsValue = Copy(value); }
        public Vector2[] uv { get => (Vector2[])uvValue.Clone(); set => uvValue = Copy(value); }
        public Vector2[] uv2 { get => (Vector2[])uv2Value.Clone(); set => uv2Value = Copy(value); }
        public Color[] colors { get => (Color[])colorsValue.Clone(); set => colorsValue = Copy(value); }
        public Color32[] colors32 { get => colorsValue.Select(c => (Color32)c).ToArray(); set => colorsValue = value.Select(c => (Color)c).ToArray(); }
        public int[] triangles { get => submeshes.SelectMany(s => s).ToArray(); set { submeshes.Clear(); submeshes.Add(Copy(value)); } }
        public int vertexCount => verticesValue.Length;
        public int subMeshCount { get => submeshes.Count; set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (submeshes.Count > value) submeshes.RemoveRange(value, submeshes.Count - value); } }
        public Bounds bounds { get; set; }
        public bool isReadable => true;

        public void Clear() => Clear(true);

        public void Clear(bool keepVertexLayout)
        {
            verticesValue = new Vector3[0];
            normalsValue = new Vector3[0];
            tangentsValue = new Vector4[0];
            uvValue = new Vector2[0];
            uv2Value = new Vector2[0];
            colorsValue = new Color[0];
            submeshes.Clear();
            submeshes.Add(new int[0]);
            bounds = default;
        }

        public void SetVertices(List<Vector3> inVertices) => verticesValue = inVertices.ToArray();
        public void GetVertices(List<Vector3> result) { result.Clear(); result.AddRange(verticesValue); }
        public void SetNormals(List<Vector3> inNormals) => normalsValue = inNormals.ToArray();
        public void GetNormals(List<Vector3> result) { result.Clear(); result.AddRange(normalsValue); }
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uvValue = uvs.ToArray(); else if (channel == 1) uv2Value = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) => colorsValue = inColors.ToArray();
        public void SetTriangles(int[] tris, int submesh) { subMeshCount = Mathf.Max(subMeshCount, submesh + 1); submeshes[submesh] = Copy(tris); }
        public void SetTriangles(int[] tris, int submesh, bool calculateBounds) { SetTriangles(tris, submesh); if (calculateBounds) RecalculateBounds(); }
        public void SetTriangles(List<int> tris, int submesh) => SetTriangles(tris.ToArray(), submesh);
        public int[] GetTriangles(int submesh) => (int[])submeshes[submesh].Clone();
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => SetTriangles(indices, submesh);
        public int[] GetIndices(int submesh) => GetTriangles(submesh);

        public void RecalculateBounds()
        {
            if (verticesValue.Length == 0) { bounds = default; return; }
            var b = new Bounds(verticesValue[0], Vector3.zero);
            foreach (var v in verticesValue) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[verticesValue.Length];
            foreach (var tris in submeshes)
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    var a = verticesValue[tris[i]];
                    var face = Vector3.Cross(verticesValue[tris[i + 1]] - a, verticesValue[tris[i + 2]] - a);
                    n[tris[i]] += face;
                    n[tris[i + 1]] += face;
                    n[tris[i + 2]] += face;
                }

            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normalsValue = n;
        }

        // Joins the meshes, each moved by its matrix, into this one (one submesh, or one per instance).
        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true);

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var uvs = new List<Vector2>();
            var subs = new List<int[]>();
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                var m = ci.mesh;
                int baseIndex = verts.Count;
                var matrix = useMatrices ? ci.transform : Matrix4x4.identity;
                foreach (var v in m.verticesValue) verts.Add(matrix.MultiplyPoint3x4(v));
                foreach (var n in m.normalsValue) norms.Add(matrix.MultiplyVector(n).normalized);
                uvs.AddRange(m.uvValue);
                var tris = m.submeshes[Mathf.Clamp(ci.subMeshIndex, 0, m.submeshes.Count - 1)].Select(i => i + baseIndex).ToArray();
                subs.Add(tris);
            }

            Clear();
            verticesValue = verts.ToArray();
            normalsValue = norms.Count == verts.Count ? norms.ToArray() : new Vector3[0];
            uvValue = uvs.Count == verts.Count ? uvs.ToArray() : new Vector2[0];
            submeshes.Clear();
            if (mergeSubMeshes || subs.Count == 0) submeshes.Add(subs.SelectMany(t => t).ToArray());
            else submeshes.AddRange(subs);
            RecalculateBounds();
        }

        public void RecalculateTangents()
        {
        }

        public void MarkDynamic()
        {
        }

        public void UploadMeshData(bool markNoLongerReadable)
        {
        }

        internal void CopyFrom(Mesh other)
        {
            verticesValue = Copy(other.verticesValue);
            normalsValue = Copy(other.normalsValue);
            tangentsValue = Copy(other.tangentsValue);
            uvValue = Copy(other.uvValue);
            uv2Value = Copy(other.uv2Value);
            colorsValue = Copy(other.colorsValue);
            submeshes.Clear();
            submeshes.AddRange(other.submeshes.Select(Copy));
            bounds = other.bounds;
        }

        internal override Object CloneObject()
        {
            var clone = new Mesh();
            clone.CopyFrom(this);
            return clone;
        }

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool instanced;

        public Mesh sharedMesh { get => shared; set { shared = value; instanced = false; } }

        // Reading "mesh" gives this filter its own copy of the shared mesh, as Unity does.
        public Mesh mesh
        {
            get
            {
                if (!instanced && shared != null)
                {
                    var copy = new Mesh { name = shared.name + " Instance" };
                    copy.CopyFrom(shared);
                    shared = copy;
                }

                instanced = true;
                return shared;
            }
            set => sharedMesh = value;
        }
    }
}
