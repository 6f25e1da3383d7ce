/*
 * Draws one instanced debug mesh per culling sphere, grouped into buckets by distance band, with
 * one material per bucket. The manager calls InitializeDebugger after it has found its spheres,
 * OnChangeSphere for each state event while its debug flag is set, and FinalizeDebugger on
 * teardown. Each sphere's matrix lives in exactly one bucket, and spherePrevLevel records which
 * one, so a state change can move it. Update redraws every bucket each frame while debugging is on
 * and the debugger is not finalized.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Core.CullingSystem 
{
    [RequireComponent(typeof(CullingManager))]
    public class CullingDebugger : MonoBehaviour
    {
        private CullingManager cullingManager;

        /// <summary>
        /// One matrix list per lodMaterial entry; list i is drawn with lodMaterial[i].
        /// </summary>
        private List<List<Matrix4x4>> transformList = new List<List<Matrix4x4>>();
        /// <summary>
        /// Records the bucket each sphere's matrix was last added to, so OnChangeSphere knows where
        /// to remove it from.
        /// </summary>
        private Dictionary<CullingSphere, int> spherePrevLevel = new Dictionary<CullingSphere, int>();
        
        private bool finalized = false;

        public Material[] lodMaterial = new Material[8];
        public Mesh mesh;

        #region ====================================================================== Initialization
        public void InitializeDebugger()
        {
            // Reads the manager's CullingSpheres, so the manager must have found its spheres
            // before this runs, as InitializeCulling does.
            cullingManager = GetComponent<CullingManager>();

            transformList = new List<List<Matrix4x4>>();
            spherePrevLevel = new Dictionary<CullingSphere, int>();

            InitializeSpheres();

            finalized = false;
        }

        private void InitializeSpheres() 
        {
            InitializeTransformList(cullingManager.CullingSpheres);
        }

        public void FinalizeDebugger() 
        {
            foreach (var list in transformList) {
                list.Clear();
            }

            transformList.Clear();
            transformList = null;

            spherePrevLevel.Clear();
            spherePrevLevel = null;

            // Update checks this flag because transformList and spherePrevLevel are now null.
            finalized = true;
        }
        #endregion

        #region ====================================================================== On State Changed
        public void OnChangeSphere(CullingSphere cullingSphere) {
            var matrix = NewMatrixSphere(cullingSphere);
            // The stored matrix is found by rebuilding it from the sphere's current position and
            // radius, so removal only matches while both are unchanged since it was added.
            transformList[spherePrevLevel[cullingSphere]].Remove(transformList[spherePrevLevel[cullingSphere]].Find(e => e.Equals(matrix)));
            SetMatrix(cullingSphere, matrix);
        }
        #endregion

        #region ====================================================================== Utilities
        private void InitializeTransformList(CullingSphere[] cullingSpheres) {
            for (var i = 0; i < lodMaterial.Length; i++) {
                transformList.Add(new List<Matrix4x4>());
            }

            foreach (var cullingSphere in cullingSpheres) {
                SetMatrix(cullingSphere, NewMatrixSphere(cullingSphere));
            }
        }

        private Matrix4x4 NewMatrixSphere(CullingSphere cullingSphere) {
            Matrix4x4 matrixSphere;
            matrixSphere = new Matrix4x4();
            matrixSphere.SetTRS(cullingSphere.transform.position, Quaternion.Euler(Vector3.zero), Vector3.one * cullingSphere.radius);
            return matrixSphere;
        }

        private void SetMatrix(CullingSphere cullingSphere, Matrix4x4 matrix) {
            // Spheres outside the frustum go to the last bucket and visible ones to their LOD
            // index; with 8 materials, a hidden sphere goes to bucket 7 and a visible LOD 2 sphere
            // to bucket 2.
            var index = !cullingSphere.CurrentCullingStatus.isFrustumVisible ? lodMaterial.Length - 1 : (int) cullingSphere.CurrentCullingStatus.lodLevel;
            // DrawMeshInstanced takes at most 1023 matrices per call, so a full bucket drops
            // further matrices and the sphere's recorded bucket is left as it was.
            if (transformList[index].Count < 1023)
            {
                transformList[index].Add(matrix);
                spherePrevLevel[cullingSphere] = index;
            }
        }
        #endregion

        #region ====================================================================== Main Loop
        private void Update() {
            if (!cullingManager || !cullingManager.debug || finalized)
                return;

            for (var i = 0; i < transformList.Count; i++)
            {
                // One instanced draw per bucket, without shadows, so the number of draw calls
                // equals the number of materials.
                Graphics.DrawMeshInstanced(mesh, 0, lodMaterial[i], transformList[i], null, ShadowCastingMode.Off, false);
            }
        }
        #endregion
    }
}
