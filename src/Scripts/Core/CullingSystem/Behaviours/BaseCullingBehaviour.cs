using UnityEngine;

namespace Core.CullingSystem.Behaviours {
    /// <summary>
    /// Base of the behaviours that change what an object does (draw, shadows, physics...) with its distance to the camera.
    /// </summary>
    public abstract class BaseCullingBehaviour : MonoBehaviour {

        /// <summary>
        /// The farthest level at which the object still works fully.
        /// </summary>
        public LodLevel maxVisibleDistance;

        public bool IsVisible { get; private set; }

        protected CullingQueue Queue { get; private set; }

        public void Initialize(CullingQueue queue) { Queue = queue; }

        /// <summary>
        /// Follows the status of the culling sphere: invisible, or visible at a distance level.
        /// </summary>
        public void OnStatusChanged(CullingStatus status) {

            if (!status.IsVisible()) {
                IsVisible = false;
                SetInvisibleBehaviour();
                return;
            }

            if (!IsVisible) {
                IsVisible = true;
                SetVisibleBehaviour();
            }

            switch (status.lodLevel) {
                case LodLevel.VeryNear: SetVeryNearDistanceBehaviour(); break;
                case LodLevel.Near: SetNearDistanceBehaviour(); break;
                case LodLevel.MidNear: SetMidNearDistanceBehaviour(); break;
                case LodLevel.Mid: SetMidDistanceBehaviour(); break;
                case LodLevel.MidFar: SetMidFarDistanceBehaviour(); break;
                case LodLevel.Far: SetFarDistanceBehaviour(); break;
                default: SetVeryFarDistanceBehaviour(); break;
            }
        }

        public virtual void SetVisibleBehaviour() { }

        public virtual void Destroy() { }

        protected virtual void Awake() {

            Initialize();
        }

        protected virtual void Initialize() { }

        public virtual void SetInvisibleBehaviour() { }

        public virtual void SetVeryNearDistanceBehaviour() { }

        public virtual void SetNearDistanceBehaviour() { }

        public virtual void SetMidNearDistanceBehaviour() { }

        public virtual void SetMidDistanceBehaviour() { }

        public virtual void SetMidFarDistanceBehaviour() { }

        public virtual void SetFarDistanceBehaviour() { }

        public virtual void SetVeryFarDistanceBehaviour() { }
    }
}
