using System;
using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// Occlusion checks of the culling system: whether they run, how often, and which layers hide objects.
    /// </summary>
    [Serializable]
    public class OcclusionSettings
    {
        public bool doOcclusion = true;

        /// <summary>
        /// Seconds between two occlusion checks of an occludable object.
        /// </summary>
        public float occlusionRate = 1f;

        public LayerMask occludingMask = ~0;
    }
}
