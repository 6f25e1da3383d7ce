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
