/*
 * Gives each volume-driven component two state flags, one for visibility and one for being inside
 * the volume, plus a CullingQueue handed in at setup. Each public On* method updates its flag
 * first and then calls the matching virtual hook. That order means hook overrides already read the
 * new state. Subclasses fill in only the hooks they need.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours {
    public class BaseVolumeBehaviour : MonoBehaviour, IVolumeBehaviour {

        public CullingVolume cullingVolume;

        public bool IsVisible {

            get;
            private set;
        }

        public bool IsInsideVolume {

            get;
            private set;
        }

        protected CullingQueue Queue {

            get;
            private set;
        }

        public virtual void OnSetVisibleBehaviour() {

            IsVisible = true;
            SetVisibleBehaviour();
        }

        public virtual void OnSetInvisibleBehaviour() {

            IsVisible = false;
            SetInvisibleBehaviour();
        }

        public virtual void OnSetInsideBehaviour() {

            IsInsideVolume = true;
            SetInsideBehaviour();
        }

        public virtual void OnSetOutsideBehaviour() {

            IsInsideVolume = false;
            SetOutsideBehaviour();
        }

        /// <summary>
        /// Stores the queue before running the protected Initialize overload, so subclass setup can
        /// already use Queue.
        /// </summary>
        public void Initialize(CullingQueue queue) {

            Queue = queue;
            Initialize();
        }

        protected virtual void Initialize() { }

        public virtual void Destroy() { }

        public virtual void SetVisibleBehaviour() { }

        public virtual void SetInvisibleBehaviour() { }

        public virtual void SetInsideBehaviour() { }

        public virtual void SetOutsideBehaviour() { }

    }
}
