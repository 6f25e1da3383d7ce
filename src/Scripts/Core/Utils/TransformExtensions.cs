using UnityEngine;

namespace TellaDor.Extensions
{
    /// <summary>
    /// Extension methods over Transforms.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts the transform at its parent's origin, with its parent's rotation and unit scale.
        /// </summary>
        /// <param name="transform">The transform to reset.</param>
        public static void ResetLocalTransform(this Transform transform)
        {
            TellaDor.Services.TransformUtils.ResetLocalTransform(transform);
        }
    }
}
