// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer):
// components that keep their materials and drawing settings; nothing is drawn. Their bounds follow the transform.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool enabledValue = true;
        Material[] materialsValue = new Material[0];
        bool instanced;

        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public bool isVisible => enabledValue && gameObject.activeInHierarchy;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public bool forceRenderingOff { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public uint renderingLayerMask { get; set; } = 1;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public Transform probeAnchor { get; set; }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // The shared materials are the assets; reading "material(s)" gives this renderer its own copies, as Unity does.
        public Material sharedMaterial
        {
            get => materialsValue.Length > 0 ? materialsValue[0] : null;
            set => SetFirst(value);
        }

        public Material[] sharedMaterials
        {
            get => (Material[])materialsValue.Clone();
            set { materialsValue = value != null ? (Material[])value.Clone() : new Material[0]; instanced = false; }
        }

        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set => SetFirst(value);
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])materialsValue.Clone(); }
            set => sharedMaterials = value;
        }

        public void GetSharedMaterials(List<Material> m)
        {
            m.Clear();
            m.AddRange(materialsValue);
        }

        public void GetMaterials(List<Material> m)
        {
            Instance();
            GetSharedMaterials(m);
        }

        MaterialPropertyBlock block = new MaterialPropertyBlock();

        // A copy (Instantiate) has its own materials' array, the original's shared materials, and no property block
        // (a block is not serialized), as in Unity: what is set on the copy is not set on the original or its other copies.
        internal override Object CloneObject()
        {
            var copy = (Renderer)base.CloneObject();
            copy.materialsValue = (Material[])materialsValue.Clone();
            copy.instanced = false;
            copy.block = new MaterialPropertyBlock();
            return copy;
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyFrom(block);
        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) => properties.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block.CopyFrom(properties);
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) => block.CopyFrom(properties);
        public bool HasPropertyBlock() => !block.isEmpty;

        void SetFirst(Material value)
        {
            if (materialsValue.Length == 0) materialsValue = new Material[1];
            materialsValue[0] = value;
        }

        void Instance()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < materialsValue.Length; i++)
                if (materialsValue[i] != null) materialsValue[i] = new Material(materialsValue[i]) { name = materialsValue[i].name + " (Instance)" };
        }
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }

        public override Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                var mesh = filter != null ? filter.sharedMesh : null;
                if (mesh == null) return base.bounds;
                return TransformBounds(transform, mesh.bounds);
            }
        }

        internal static Bounds TransformBounds(Transform t, Bounds local)
        {
            var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
            var e = local.extents;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public bool updateWhenOffscreen { get; set; }
        public Bounds localBounds { get; set; }
        public override Bounds bounds => MeshRenderer.TransformBounds(rootBone != null ? rootBone : transform, sharedMesh != null ? sharedMesh.bounds : localBounds);

        public float GetBlendShapeWeight(int index) => blendShapeWeights.TryGetValue(index, out var w) ? w : 0f;
        public void SetBlendShapeWeight(int index, float value) => blendShapeWeights[index] = value;

        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh != null) mesh.CopyFrom(sharedMesh);
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, Mathf.Max(0, value));
        }

        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];

        public void SetPositions(Vector3[] positions)
        {
            points = (Vector3[])positions.Clone();
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Mathf.Min(positions.Length, points.Length);
            System.Array.Copy(points, positions, n);
            return n;
        }

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) => positionCount = count;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool emitting { get; set; } = true;

        public void Clear()
        {
        }
    }
}
