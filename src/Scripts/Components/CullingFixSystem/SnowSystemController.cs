using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace QP.DeformableSurfaceCulling
{
    /// <summary>
    /// The deformable snow surfaces of the scenery, culled for the cameras that draw them (those rendering the Water
    /// layer: driving, mirror and additional cameras): each camera gets a culling group with a sphere around each
    /// surface; a surface is spawned (its object on, OnSpawn) while one of those cameras has it nearer than the spawn
    /// distance, and destroyed (its object off, OnDestroy) when none does.
    /// </summary>
    public class SnowSystemController : MonoBehaviour
    {
        public event Action<DeformableSurface> OnSpawn;
        public event Action<DeformableSurface> OnDestroy;

        [Tooltip("Distance from a camera within which a surface is spawned")]
        public float spawnDistance = 300f;

        private DeformableSurface[] surfaces = new DeformableSurface[0];
        private BoundingSphere[] spheres = new BoundingSphere[0];
        private bool[] spawned = new bool[0];
        private readonly Dictionary<Camera, CullingGroup> cameraGroups = new Dictionary<Camera, CullingGroup>();
        private readonly Dictionary<Camera, CullingGroup> otherGroups = new Dictionary<Camera, CullingGroup>();

        /// <summary>
        /// Finds the surfaces of the scenery that the bundle service has loaded; they stay spawned until a camera culls them.
        /// </summary>
        public void Init(IBundleService bundleService)
        {
            surfaces = FindObjectsOfType<DeformableSurface>();
            spheres = new BoundingSphere[surfaces.Length];
            spawned = new bool[surfaces.Length];
            for (int i = 0; i < surfaces.Length; i++)
            {
                Renderer renderer = surfaces[i].GetComponentInChildren<Renderer>();
                Bounds bounds = renderer != null ? renderer.bounds : new Bounds(surfaces[i].transform.position, Vector3.one);
                spheres[i] = new BoundingSphere(bounds.center, bounds.extents.magnitude);
                spawned[i] = true;
                if (OnSpawn != null)
                {
                    OnSpawn(surfaces[i]);
                }
            }
        }

        public void SetCullingGroupForCamera(Camera camera)
        {
            AddGroup(cameraGroups, camera);
        }

        public void SetCullingGroupForRearview(Camera camera)
        {
            AddGroup(otherGroups, camera);
        }

        public void SetCullingGroupForAdditional(Camera camera)
        {
            AddGroup(otherGroups, camera);
        }

        /// <summary>
        /// Drops the groups of the driving cameras, whose pivot changed; the surfaces stay as they are until the new ones cull.
        /// </summary>
        public void ClearSystemPivotChanged()
        {
            Dispose(cameraGroups);
        }

        /// <summary>
        /// Drops every group and forgets the surfaces.
        /// </summary>
        public void Close()
        {
            Dispose(cameraGroups);
            Dispose(otherGroups);
            surfaces = new DeformableSurface[0];
            spheres = new BoundingSphere[0];
            spawned = new bool[0];
        }

        private void AddGroup(Dictionary<Camera, CullingGroup> groups, Camera camera)
        {
            if (camera == null || groups.ContainsKey(camera))
            {
                return;
            }

            var group = new CullingGroup { targetCamera = camera };
            group.SetBoundingSpheres(spheres);
            group.SetBoundingSphereCount(spheres.Length);
            group.SetBoundingDistances(new[] { spawnDistance });
            group.SetDistanceReferencePoint(camera.transform);
            group.onStateChanged = change => Refresh(change.index);
            groups.Add(camera, group);
        }

        private void Refresh(int index)
        {
            if (surfaces[index] == null)
            {
                return;
            }

            bool seen = Seen(cameraGroups, index) || Seen(otherGroups, index);
            if (seen == spawned[index])
            {
                return;
            }

            spawned[index] = seen;
            surfaces[index].gameObject.SetActive(seen);
            Action<DeformableSurface> handler = seen ? OnSpawn : OnDestroy;
            if (handler != null)
            {
                handler(surfaces[index]);
            }
        }

        private static bool Seen(Dictionary<Camera, CullingGroup> groups, int index)
        {
            foreach (var group in groups.Values)
            {
                if (group.GetDistance(index) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        private static void Dispose(Dictionary<Camera, CullingGroup> groups)
        {
            foreach (var group in groups.Values)
            {
                group.Dispose();
            }

            groups.Clear();
        }
    }
}
