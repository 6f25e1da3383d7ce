using System.Collections.Generic;
using UnityEngine;

namespace QP.TreeSystem
{
    /// <summary>
    /// The trees of the scenery (the renderers of the G_Vegetation layer), culled for the cameras that draw vegetation:
    /// each driving or mirror camera gets a culling group with a sphere around each tree, and a tree is drawn while one of
    /// those cameras sees it nearer than its cull distance. With no camera every tree is drawn.
    /// </summary>
    public class TreeSystemController : MonoBehaviour
    {
        [Tooltip("Distance from a camera beyond which a tree is not drawn")]
        public float cullDistance = 500f;

        private Renderer[] trees = new Renderer[0];
        private BoundingSphere[] spheres = new BoundingSphere[0];
        private readonly Dictionary<Camera, CullingGroup> cameraGroups = new Dictionary<Camera, CullingGroup>();
        private readonly Dictionary<Camera, CullingGroup> rearviewGroups = new Dictionary<Camera, CullingGroup>();

        /// <summary>
        /// Finds the trees of the loaded scenery.
        /// </summary>
        public void Init()
        {
            int vegetation = LayerMask.NameToLayer("G_Vegetation");
            var found = new List<Renderer>();
            foreach (var renderer in FindObjectsOfType<Renderer>())
            {
                if (vegetation >= 0 && renderer.gameObject.layer == vegetation)
                {
                    found.Add(renderer);
                }
            }

            trees = found.ToArray();
            spheres = new BoundingSphere[trees.Length];
            for (int i = 0; i < trees.Length; i++)
            {
                Bounds bounds = trees[i].bounds;
                spheres[i] = new BoundingSphere(bounds.center, bounds.extents.magnitude);
            }
        }

        public void SetCullingGroupForCamera(Camera camera)
        {
            AddGroup(cameraGroups, camera);
        }

        public void SetCullingGroupForRearview(Camera camera)
        {
            AddGroup(rearviewGroups, camera);
        }

        /// <summary>
        /// Drops the groups of the driving cameras (their pivot changed), and those of the mirrors unless they are kept;
        /// the trees are drawn until the new groups cull them.
        /// </summary>
        public void ClearSystem(bool keepRearviews)
        {
            Dispose(cameraGroups);
            if (!keepRearviews)
            {
                Dispose(rearviewGroups);
            }

            Refresh();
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
            group.SetBoundingDistances(new[] { cullDistance });
            group.SetDistanceReferencePoint(camera.transform);
            group.onStateChanged = change => Refresh(change.index);
            groups.Add(camera, group);
        }

        private void Refresh()
        {
            for (int i = 0; i < trees.Length; i++)
            {
                Refresh(i);
            }
        }

        private void Refresh(int index)
        {
            if (trees[index] == null)
            {
                return;
            }

            trees[index].enabled = (cameraGroups.Count == 0 && rearviewGroups.Count == 0) || Seen(cameraGroups, index) || Seen(rearviewGroups, index);
        }

        private static bool Seen(Dictionary<Camera, CullingGroup> groups, int index)
        {
            foreach (var group in groups.Values)
            {
                if (group.IsVisible(index) && group.GetDistance(index) == 0)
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

        private void OnDestroy()
        {
            Dispose(cameraGroups);
            Dispose(rearviewGroups);
        }
    }
}
