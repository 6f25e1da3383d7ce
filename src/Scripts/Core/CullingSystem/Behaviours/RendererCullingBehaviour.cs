/*
 * Turns every collected Renderer on or off according to the distance band the culling system
 * reports, and off whenever the object becomes invisible. Each band hook asks
 * CullingUtils.IsCloserOrEqual about that band against maxVisibleDistance and applies the answer
 * to all renderers alike.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem.Behaviours {

    [Serializable]
    public class RendererCullingBehaviour : BaseCullingBehaviour {

        [SerializeField]
        public List<Renderer> renderers = new List<Renderer>();

        protected override void Initialize() { FindRenderers(); }

        public override void SetInvisibleBehaviour() { EnableRenderers(false); }

        public override void SetVeryNearDistanceBehaviour() {

            EnableRenderers(CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance));

        }

        public override void SetNearDistanceBehaviour() {

            EnableRenderers(CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance));

        }

        public override void SetMidNearDistanceBehaviour() {

            EnableRenderers(CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance));

        }

        public override void SetMidDistanceBehaviour() {

            EnableRenderers(CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance));

        }

        public override void SetMidFarDistanceBehaviour() {

            EnableRenderers(CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance));

        }

        public override void SetFarDistanceBehaviour() {

            EnableRenderers(CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance));

        }

        public override void SetVeryFarDistanceBehaviour() {

            EnableRenderers(CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance));

        }

        /// <summary>
        /// Clearing first keeps a repeated Initialize from adding duplicates.
        /// GetComponentsInChildren also returns Renderers on this GameObject itself.
        /// </summary>
        void FindRenderers() {

            renderers.Clear();

            renderers.AddRange(GetComponentsInChildren<Renderer>());
        }

        /// <summary>
        /// Applies one flag to every renderer, so any per-renderer enabled state set elsewhere is
        /// overwritten on each band change. An empty list makes this a no-op.
        /// </summary>
        void EnableRenderers(bool enable) {

            foreach (var renderer in renderers) {

                renderer.enabled = enable;
            }
        }
    }
}
