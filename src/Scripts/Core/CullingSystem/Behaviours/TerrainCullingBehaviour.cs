/*
 * Shows or hides a Terrain's heightmap by distance band, and hides it when the object becomes
 * invisible. Each band hook passes the CullingUtils.IsCloserOrEqual result for that band against
 * maxVisibleDistance to drawHeightmap.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours {
    public class TerrainCullingBehaviour : BaseCullingBehaviour {

        public Terrain terrain;

        /// <summary>
        /// Overwrites any inspector-assigned terrain with the first Terrain found on this object or
        /// its children. One must exist, since Draw dereferences the field.
        /// </summary>
        protected override void Initialize() {

            terrain = GetComponentInChildren<Terrain>();
        }

        public override void SetInvisibleBehaviour() {

            Draw(false);
        }

        public override void SetVeryNearDistanceBehaviour() {

            Draw(CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance));

        }

        public override void SetNearDistanceBehaviour() {

            Draw(CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance));

        }

        public override void SetMidNearDistanceBehaviour() {

            Draw(CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance));

        }

        public override void SetMidDistanceBehaviour() {

            Draw(CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance));
        }

        public override void SetMidFarDistanceBehaviour() {

            Draw(CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance));
        }

        public override void SetFarDistanceBehaviour() {

            Draw(CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance));

        }

        public override void SetVeryFarDistanceBehaviour() {

            Draw(CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance));

        }

        /// <summary>
        /// Only drawHeightmap changes; every other terrain drawing setting keeps its value.
        /// </summary>
        void Draw(bool set) {

            terrain.drawHeightmap = set;
        }
    }
}
