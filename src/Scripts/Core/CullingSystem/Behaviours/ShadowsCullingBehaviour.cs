/*
 * Switches shadow casting on every Renderer under this object by distance band, and turns it off
 * when the object becomes invisible. Band hooks turn shadows on only where
 * CullingUtils.IsCloserOrEqual passes for that band against maxVisibleDistance. Rendering itself
 * stays on; only shadowCastingMode changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem.Behaviours {
    public class ShadowsCullingBehaviour : BaseCullingBehaviour {

        public List<Renderer> renderers = new List<Renderer>();

        protected override void Initialize() {

            // A new list replaces the field, so renderers assigned in the inspector are discarded
            // and only the lookup result is used. GetComponentsInChildren includes this
            // GameObject's own Renderers.
            renderers = new List<Renderer>();

            renderers.AddRange(GetComponentsInChildren<Renderer>());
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

        void SetShadows(bool set) {

            foreach (var renderer in renderers) {

                // Only On and Off are written, so a renderer set to TwoSided or ShadowsOnly ends
                // up On or Off after any band change.
                renderer.shadowCastingMode = set ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }
    }
}
