/*
 * Shows or hides one assigned Renderer when the volume system marks it visible or invisible, after
 * the base class has updated IsVisible.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours {
    public class RendererVolumeBehaviour : BaseVolumeBehaviour {

        public Renderer renderer;

        public override void SetInvisibleBehaviour() {

            base.SetInvisibleBehaviour();

            renderer.enabled = false;
        }

        public override void SetVisibleBehaviour() {

            base.SetVisibleBehaviour();

            renderer.enabled = true;

        }
    }
}
