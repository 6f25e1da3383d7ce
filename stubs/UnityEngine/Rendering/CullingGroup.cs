// Stand-in for Unity's CullingGroup API (CullingGroup, BoundingSphere, CullingGroupEvent): a group keeps its camera,
// spheres, distance bands and reference point. With no renderer there is no culling pass, so it raises no state
// changes; queries report every sphere as visible in the first band.
using System;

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

        BoundingSphere[] spheres = new BoundingSphere[0];
        float[] distances = new float[0];
        int count;

        public StateChanged onStateChanged { get; set; }
        public Camera targetCamera { get; set; }
        public bool enabled { get; set; } = true;
        public Vector3 referencePoint { get; private set; }
        public Transform referenceTransform { get; private set; }

        public void SetBoundingSpheres(BoundingSphere[] array) => spheres = array ?? new BoundingSphere[0];
        public void SetBoundingSphereCount(int count) => this.count = Mathf.Clamp(count, 0, spheres.Length);
        public void EraseSwapBack(int index) { if (index < count) { spheres[index] = spheres[count - 1]; count--; } }
        public void SetBoundingDistances(float[] distances) => this.distances = distances ?? new float[0];
        public void SetDistanceReferencePoint(Vector3 point) { referencePoint = point; referenceTransform = null; }
        public void SetDistanceReferencePoint(Transform transform) => referenceTransform = transform;
        public bool IsVisible(int index) => index < count;
        public int GetDistance(int index) => 0;

        public void Dispose()
        {
            onStateChanged = null;
            spheres = new BoundingSphere[0];
            count = 0;
        }
    }
}
