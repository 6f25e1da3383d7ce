/*
 * Freezes physics on a Rigidbody by distance band. Each band hook sets isKinematic to the negation
 * of CullingUtils.IsCloserOrEqual for that band against maxVisibleDistance, so the body is
 * simulated only where the check passes. Invisibility does not change the body; only band reports
 * do.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours {
    public class RigidbodyCullingBehaviour : BaseCullingBehaviour {

        private Rigidbody rigidbody;

        /// <summary>
        /// Expects a Rigidbody on the same GameObject; without one, every band hook dereferences
        /// null.
        /// </summary>
        protected override void Initialize() {

            rigidbody = GetComponent<Rigidbody>();
        }

        public override void SetVeryNearDistanceBehaviour() {

            // For example, when the check returns false for this band, the body becomes kinematic
            // and stops responding to forces.
            rigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance);

        }

        public override void SetNearDistanceBehaviour() {

            rigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance);

        }

        public override void SetMidNearDistanceBehaviour() {

            rigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance);

        }

        public override void SetMidDistanceBehaviour() {

            rigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance);

        }
        public override void SetMidFarDistanceBehaviour() {

            rigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance);

        }

        public override void SetFarDistanceBehaviour() {

            rigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance);

        }

        public override void SetVeryFarDistanceBehaviour() {

            rigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance);

        }
    }
}
