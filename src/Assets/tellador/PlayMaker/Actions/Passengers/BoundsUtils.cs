using UnityEngine;

namespace TellaDor.Utils
{
    /// <summary>Tests between boxes given in the local space of their transforms.</summary>
    public static class BoundsUtils
    {
        /// <summary>
        /// True when the whole box inner (local to innerTransform) lies inside the box outer (local to
        /// outerTransform): every corner of inner, taken into outer's space, is inside outer.
        /// </summary>
        public static bool Contains(Bounds outer, Transform outerTransform, Bounds inner, Transform innerTransform)
        {
            Vector3 min = inner.min;
            Vector3 max = inner.max;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                Vector3 world = innerTransform.TransformPoint(corner);
                if (!outer.Contains(outerTransform.InverseTransformPoint(world)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
