// Stand-in for Unity's GeometryUtility: the six frustum planes of a camera (normals pointing inside) and the plane/box overlap test.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far planes of the camera's perspective frustum
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 position = t.position, forward = t.forward, right = t.right, up = t.up;
            float tanHalf = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = camera.aspect;
            Vector3 leftEdge = forward - right * (tanHalf * aspect);
            Vector3 rightEdge = forward + right * (tanHalf * aspect);
            Vector3 bottomEdge = forward - up * tanHalf;
            Vector3 topEdge = forward + up * tanHalf;
            return new Plane[]
            {
                new Plane(Vector3.Cross(leftEdge, up).normalized * -1f, position),
                new Plane(Vector3.Cross(rightEdge, up).normalized, position),
                new Plane(Vector3.Cross(bottomEdge, right).normalized, position),
                new Plane(Vector3.Cross(topEdge, right).normalized * -1f, position),
                new Plane(forward, position + forward * camera.nearClipPlane),
                new Plane(-forward, position + forward * camera.farClipPlane),
            };
        }

        // True when the box is at least partly on the inner side of every plane
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 center = bounds.center, extents = bounds.extents;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                float radius = extents.x * Mathf.Abs(n.x) + extents.y * Mathf.Abs(n.y) + extents.z * Mathf.Abs(n.z);
                if (plane.GetDistanceToPoint(center) + radius < 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
