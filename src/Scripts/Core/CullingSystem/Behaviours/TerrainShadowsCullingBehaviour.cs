/*
 * Turns a Terrain's shadow casting on or off by distance band, and off when the object becomes
 * invisible. Each band hook passes the CullingUtils.IsCloserOrEqual result for that band against
 * maxVisibleDistance to castShadows. Heightmap drawing is left untouched.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours {
    public class TerrainShadowsCullingBehaviour : BaseCullingBehaviour {

        public Terrain terrain;

        /// <summary>
        /// Replaces any inspector-assigned terrain with the first Terrain on this object or a
        /// child. SetShadows needs one to exist, or it dereferences null.
        /// </summary>
        protected override void Initialize() {

            terrain = GetComponentInChildren<Terrain>();
        }

        public override void SetInvisibleBehaviour() {

            SetShadows(false);
        }

        public override void SetVeryNearDistanceBehaviour() {

            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance));

        }

        public override void SetNearDistanceBehaviour() {

            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance));

        }

        public override void SetMidNearDistanceBehaviour() {

            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance));

        }

        public override void SetMidDistanceBehaviour() {

            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance));
        }

        public override void SetMidFarDistanceBehaviour() {

            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance));
        }

        public override void SetFarDistanceBehaviour() {

            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance));

        }

        public override void SetVeryFarDistanceBehaviour() {

            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance));

        }

        /// <summary>
        /// SetInvisibleBehaviour calls this with false whatever band was last reported.
        /// </summary>
        void SetShadows(bool set) {

            terrain.castShadows = set;
        }
    }
}
