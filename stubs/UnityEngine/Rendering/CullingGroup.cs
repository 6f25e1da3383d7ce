// Stand-in for Unity's CullingGroup API (CullingGroup, BoundingSphere, CullingGroupEvent): a group keeps its camera,
// spheres, distance bands and reference point. Each time its camera renders (see Camera) the group works out, for each sphere, whether it is inside
// the camera's frustum and in which distance band it lies from the reference point (the band of the first distance
// beyond the sphere's nearest point; past the last one, the number of distances), and raises onStateChanged for the
// spheres whose visibility or band changed. A new sphere starts invisible in band 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;

        public BoundingSphere(Vector3 pos, float rad)
        {
            position = pos;
            radius = rad;
        }

        public BoundingSphere(Vector4 packedSphere)
        {
            position = new Vector3(packedSphere.x, packedSphere.y, packedSphere.z);
            radius = packedSphere.w;
        }
    }

    public struct CullingGroupEvent
    {
        public int index { get; set; }
        public bool isVisible { get; set; }
        public bool wasVisible { get; set; }
        public bool hasBecomeVisible => isVisible && !wasVisible;
        public bool hasBecomeInvisible => !isVisible && wasVisible;
        public int currentDistance { get; set; }
        public int previousDistance { get; set; }
    }

    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        static readonly List<CullingGroup> groups = new List<CullingGroup>();

        BoundingSphere[] spheres = new BoundingSphere[0];
        float[] distances = new float[0];
        bool[] visible = new bool[0];
        int[] bands = new int[0];
        int count;

        public CullingGroup()
        {
            groups.Add(this);
        }

        public StateChanged onStateChanged { get; set; }
        public Camera targetCamera { get; set; }
        public bool enabled { get; set; } = true;
        public Vector3 referencePoint { get; private set; }
        public Transform referenceTransform { get; private set; }

        public void SetBoundingSpheres(BoundingSphere[] array)
        {
            spheres = array ?? new BoundingSphere[0];
            visible = new bool[spheres.Length];
            bands = new int[spheres.Length];
        }

        public void SetBoundingSphereCount(int count) => this.count = Mathf.Clamp(count, 0, spheres.Length);

        public void EraseSwapBack(int index)
        {
            if (index >= count) return;
            spheres[index] = spheres[count - 1];
            visible[index] = visible[count - 1];
            bands[index] = bands[count - 1];
            count--;
        }

        public void SetBoundingDistances(float[] distances) => this.distances = distances ?? new float[0];
        public void SetDistanceReferencePoint(Vector3 point) { referencePoint = point; referenceTransform = null; }
        public void SetDistanceReferencePoint(Transform transform) => referenceTransform = transform;
        public bool IsVisible(int index) => index < count && visible[index];
        public int GetDistance(int index) => index < count ? bands[index] : 0;

        public void Dispose()
        {
            groups.Remove(this);
            onStateChanged = null;
            spheres = new BoundingSphere[0];
            count = 0;
        }

        /// <summary>Forgets every group: a new scene (not a Unity API: the player loop's reset).</summary>
        internal static void DisposeAll()
        {
            foreach (var group in groups.ToArray()) group.Dispose();
        }

        /// <summary>The culling pass of the groups of a camera that renders (not a Unity API: Camera's).</summary>
        internal static void Cull(Camera camera)
        {
            foreach (var group in groups.ToArray())
            {
                if (group.targetCamera == camera) group.Cull();
            }
        }

        void Cull()
        {
            if (!enabled || !Object.IsAlive(targetCamera)) return;
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(targetCamera);
            Vector3 reference = referenceTransform != null ? referenceTransform.position : referencePoint;
            for (int i = 0; i < count; i++)
            {
                BoundingSphere sphere = spheres[i];
                bool isVisible = Inside(planes, sphere);
                int band = Band(Mathf.Max(0f, Vector3.Distance(reference, sphere.position) - sphere.radius));
                if (isVisible == visible[i] && band == bands[i]) continue;

                var change = new CullingGroupEvent
                {
                    index = i, isVisible = isVisible, wasVisible = visible[i], currentDistance = band, previousDistance = bands[i],
                };
                visible[i] = isVisible;
                bands[i] = band;
                onStateChanged?.Invoke(change);
            }
        }

        static bool Inside(Plane[] planes, BoundingSphere sphere)
        {
            foreach (Plane plane in planes)
            {
                if (plane.GetDistanceToPoint(sphere.position) < -sphere.radius) return false;
            }

            return true;
        }

        int Band(float distance)
        {
            for (int i = 0; i < distances.Length; i++)
            {
                if (distance < distances[i]) return i;
            }

            return distances.Length;
        }
    }
}
