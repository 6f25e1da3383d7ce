// Stand-in for Unity's colliders (Collider and its Box, Sphere, Capsule, Mesh and Terrain kinds): components that
// keep their shape settings; their world bounds follow the transform, and Physics' queries test against them.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledValue = true;

        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World-space box enclosing the shape; a bare collider is a point at its transform.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Vector3 ClosestPoint(Vector3 position)
        {
            var b = bounds;
            var min = b.min;
            var max = b.max;
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) => ClosestPoint(position);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Physics.RaycastCollider(this, ray, maxDistance, out hitInfo);

        // The world bounds of a local box, rotated and scaled by the transform.
        protected Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
        {
            var t = transform;
            var b = new Bounds(t.TransformPoint(localCenter), Vector3.zero);
            var e = localSize * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(t.TransformPoint(localCenter + corner));
            }

            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => WorldBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * (2f * radius);
                size[direction] = Mathf.Max(height, 2f * radius);
                return WorldBox(center, size);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        public override Bounds bounds => sharedMesh != null ? WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds;
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData { get; set; }
        public override Bounds bounds => terrainData != null ? new Bounds(transform.position + terrainData.size * 0.5f, terrainData.size) : base.bounds;
    }
}
