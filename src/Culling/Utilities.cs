using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// Helpers of the culling system.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Removes every occurrence of the item from the queue, keeping the order of the rest.
        /// </summary>
        public static void RemoveItem<T>(Queue<T> queue, T item)
        {
            if (!queue.Contains(item))
                return;

            var kept = queue.Where(e => !Equals(e, item)).ToArray();
            queue.Clear();
            foreach (var e in kept)
                queue.Enqueue(e);
        }

        /// <summary>
        /// Removes the missing or destroyed objects of the list.
        /// </summary>
        public static void RemoveAllNulls<T>(List<T> list)
            where T : Object
        {
            list.RemoveAll(e => e == null);
        }

        /// <summary>
        /// Whether a point in viewport coordinates (x, y in 0..1, z the distance along the view) is inside the camera's frustum.
        /// </summary>
        public static bool PointIsInFrustum(Vector3 viewportPoint, Camera camera)
        {
            return viewportPoint.x >= 0f && viewportPoint.x <= 1f
                && viewportPoint.y >= 0f && viewportPoint.y <= 1f
                && viewportPoint.z >= camera.nearClipPlane && viewportPoint.z <= camera.farClipPlane;
        }
    }
}
