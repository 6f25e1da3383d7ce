/*
 * Swaps the shared mesh of a SkinnedMeshRenderer according to the distance band the culling system
 * reports, and clears the mesh when the object turns invisible. Each band has its own optional
 * mesh field. A band whose mesh is unassigned leaves the current mesh in place, so the renderer
 * keeps whatever the last assigned band set.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours {

    public class LODSkinnedMeshCullingBehaviour : BaseCullingBehaviour {

        public SkinnedMeshRenderer renderer;
        public Mesh veryNearMesh;

        public Mesh nearMesh;

        public Mesh midNearMesh;

        public Mesh midMesh;

        public Mesh midFarMesh;

        public Mesh farMesh;

        public Mesh veryFarMesh;


        /// <summary>
        /// Falls back to a SkinnedMeshRenderer on the same GameObject when none was assigned, since
        /// SetMesh dereferences the renderer.
        /// </summary>
        protected override void Initialize() {

            if (renderer == null) {

                renderer = GetComponent<SkinnedMeshRenderer>();
            }
        }

        public override void SetInvisibleBehaviour() {

            SetMesh(null);
        }

        public override void SetVeryNearDistanceBehaviour() {

            // An unassigned mesh for this band is skipped rather than passed to SetMesh, which
            // would blank the renderer the way SetInvisibleBehaviour does.
            if (veryNearMesh != null) {

                SetMesh(veryNearMesh);
            }
        }

        public override void SetNearDistanceBehaviour() {

            if (nearMesh != null) {

                SetMesh(nearMesh);
            }
        }

        public override void SetMidNearDistanceBehaviour() {

            if (midNearMesh != null) {

                SetMesh(midNearMesh);
            }
        }
        public override void SetMidDistanceBehaviour() {

            if (midMesh != null) {

                SetMesh(midMesh);
            }
        }
        public override void SetMidFarDistanceBehaviour() {

            if (midFarMesh != null) {

                SetMesh(midFarMesh);
            }
        }
        public override void SetFarDistanceBehaviour() {

            if (farMesh != null) {

                SetMesh(farMesh);
            }
        }
        public override void SetVeryFarDistanceBehaviour() {

            if (veryFarMesh != null) {

                SetMesh(veryFarMesh);
            }
        }

        void SetMesh(Mesh mesh) {

            renderer.sharedMesh = mesh;
        }
    }
}
