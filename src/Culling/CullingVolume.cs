/*
 * Tracks whether a trigger volume is seen by any registered camera and whether the local player is
 * inside it, and drives its behaviours from that. Initialize stores the occlusion settings, puts
 * each behaviour into its invisible state, and loads sample points around the trigger. It then
 * starts per-frame frustum and trigger checks plus a slower occlusion check when occludable is
 * set. The manager calls AddCamera for each camera, and every check writes per-camera flags in
 * cameraCullingStatus. Any change calls UpdateStatus, which merges those flags into
 * currentCullingStatus and fires only the behaviour callbacks whose state differs.
 */
using System.Collections;
using System.Collections.Generic;
using Core.CullingSystem.Behaviours;
using UnityEngine;

namespace Core.CullingSystem
{
    [RequireComponent(typeof(CullingTrigger))]
    public class CullingVolume : MonoBehaviour, IOccludable
    {
        #region ====================================================================== References
        [SerializeField] 
        private bool occludable = false;
        
        /// <summary>
        /// Beyond this distance from the volume's position the volume counts as occluded without
        /// any raycast.
        /// </summary>
        [SerializeField] 
        private float occludableDistance = 500f;
        
        /// <summary>
        /// Chooses how many sample points LoadBounds creates, and so how many frustum tests and
        /// linecasts each camera costs per check.
        /// </summary>
        [SerializeField]
        public VolumePrecision frustumPrecision = VolumePrecision.Full;

        [SerializeField] 
        public List<BaseVolumeBehaviour> behaviours = new List<BaseVolumeBehaviour>();
        #endregion

        #region ====================================================================== Fields
        /// <summary>
        /// Read on each occlusion pass for doOcclusion, occlusionRate and occludingMask.
        /// </summary>
        private OcclusionSettings ocSettings;

        private VolumeStatus currentCullingStatus = new VolumeStatus();
        /// <summary>
        /// Per-camera frustum and occlusion flags; AddCamera adds or resets entries and nothing
        /// here removes them.
        /// </summary>
        private Dictionary<Camera, CullingStatus> cameraCullingStatus = new Dictionary<Camera, CullingStatus>();
        /// <summary>
        /// World-space sample points computed once in Initialize from the trigger's position at
        /// that time, so they do not follow later movement.
        /// </summary>
        private List<Vector3> bounds = new List<Vector3>();

        private CullingTrigger cullingTrigger;
        #endregion

        #region ====================================================================== Properties
        public bool Occludable
        {
            set => occludable = value;
            get => occludable;
        }

        public float OccludableDistance
        {
            set => occludableDistance = value;
            get => occludableDistance;
        }
        #endregion

        #region ====================================================================== Initialization
        public void Initialize(CullingQueue queue, OcclusionSettings ocSettings)
        {
            this.ocSettings = ocSettings;

            cullingTrigger = GetComponent<CullingTrigger>();

            foreach (var behaviour in behaviours)
            {
                if (behaviour == null)
                {
                    Debug.LogWarning($"[Culling System] Null Behaviour At {name} On {gameObject.scene.name}");
                    continue;
                }
                
                // Each non-null behaviour gets the queue and starts invisible before any check has
                // run.
                behaviour.Initialize(queue);
                behaviour.SetInvisibleBehaviour();
            }

            VolumePrecisionUtils.LoadBounds(bounds, frustumPrecision, cullingTrigger);
            Utilities.RemoveAllNulls(behaviours);

            StartCoroutine(CheckFrustum());
            StartCoroutine(CheckTrigger());
            // occludable is read only here, so changing it later through the property neither
            // starts nor stops occlusion checks.
            if (occludable) StartCoroutine(CheckOcclusion());
        }

        /// <summary>
        /// Replaces any earlier status for this camera with a fresh one; its flags are recomputed
        /// on the next frustum pass.
        /// </summary>
        public void AddCamera(Camera camera) => cameraCullingStatus[camera] = new CullingStatus();
        #endregion

        #region ====================================================================== Coroutines
        private IEnumerator CheckOcclusion()
        {
            // After one frame, each pass waits one second, and after a pass that ran it also waits
            // occlusionRate seconds: a rate of 0.5 gives 1.5 seconds between passes, while with
            // doOcclusion off the gap is one second.
            yield return null;
            
            var occlusionTime = new WaitForSeconds(1f);
            
            while (true)
            {
                yield return occlusionTime;
                if (!ocSettings.doOcclusion) continue;
                
                var update = false;
                foreach (var camera in cameraCullingStatus.Keys)
                {
                    // Cameras without the volume in view keep their previous occlusion flag, so
                    // only cameras that can see it are raycast.
                    if (!cameraCullingStatus[camera].isFrustumVisible)
                        continue;
                    
                    var prevOccluded = cameraCullingStatus[camera].isOccluded;
                    var cameraPos = camera.transform.position;
                    cameraCullingStatus[camera].isOccluded = IsOccluded(cameraPos);
                    
                    if (prevOccluded != cameraCullingStatus[camera].isOccluded)
                        update = true;
                }

                if (update)
                    UpdateStatus();

                yield return new WaitForSeconds(ocSettings.occlusionRate);
            }
            // ReSharper disable once IteratorNeverReturns
        }

        private IEnumerator CheckFrustum()
        {
            var update = false;
            while (true)
            {
                // Runs every frame; this and CheckTrigger can both call UpdateStatus in the same
                // frame.
                yield return null;
                update = false;
                foreach (var cam in cameraCullingStatus.Keys)
                {
                    var prevFrustum = cameraCullingStatus[cam].isFrustumVisible;
                    cameraCullingStatus[cam].isFrustumVisible = IsInFrustum(cam);
                    if (prevFrustum != cameraCullingStatus[cam].isFrustumVisible)
                    {
                        update = true;
                    }
                }

                if (update)
                {
                    UpdateStatus();
                }
            }
            // ReSharper disable once IteratorNeverReturns
        }

        private IEnumerator CheckTrigger()
        {
            var prevInside = currentCullingStatus.isInsideVolume;
            while (true)
            {
                var prev = currentCullingStatus.isInsideVolume;
                // The trigger is polled every frame, and only a change of the inside flag triggers
                // an update.
                currentCullingStatus.isInsideVolume = cullingTrigger.IsInsideTrigger;
                
                if (prev != currentCullingStatus.isInsideVolume)
                {
                    UpdateStatus();
                }
                
                yield return null;
            }
            // ReSharper disable once IteratorNeverReturns
        }
        #endregion

        #region ====================================================================== Checks
        /// <summary>
        /// The volume counts as in view as soon as one sample point passes
        /// Utilities.PointIsInFrustum; with None precision only the centre is tested.
        /// </summary>
        private bool IsInFrustum(Camera camera)
        {
            foreach (var bound in bounds)
            {
                var pointInCamera = camera.WorldToViewportPoint(bound);
                var pointIsInFrustum = Utilities.PointIsInFrustum(pointInCamera, camera);
                if (pointIsInFrustum)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsOccluded(Vector3 camera)
        {
            // Too far from the camera counts as occluded, whatever the line of sight.
            if (Mathf.Abs(Vector3.Distance(camera, transform.position)) > occludableDistance)
                return true;
            
            foreach (var bound in bounds)
            {
                // One clear line from the camera to a sample point, ignoring trigger colliders,
                // makes the volume unoccluded; with 5 points and 4 blocked, the result is false.
                if (!Physics.Linecast(camera, bound, ocSettings.occludingMask, QueryTriggerInteraction.Ignore))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region ====================================================================== Updates
        private void UpdateStatus()
        {
            UpdateCullingStatus();
            UpdateCullingBehaviours();
        }

        /// <summary>
        /// Visible if any camera has the volume in its frustum; occluded only when some camera sees
        /// it and every such camera is occluded. With camera A in view but occluded and camera B
        /// out of view, isFrustumVisible is true, anyUnoccluded false, so isOccluded is true.
        /// </summary>
        private void UpdateCullingStatus()
        {
            currentCullingStatus.isFrustumVisible = false;
            currentCullingStatus.isOccluded = false;
            // Volumes have no distance band, so lodLevel is always reset to Invalid here.
            currentCullingStatus.lodLevel = LodLevel.Invalid;
            var anyUnoccluded = false;
            
            foreach (var culling in cameraCullingStatus.Values)
            {
                currentCullingStatus.isFrustumVisible |= culling.isFrustumVisible;
                anyUnoccluded |= culling.isFrustumVisible && !culling.isOccluded;
            }

            currentCullingStatus.isOccluded = currentCullingStatus.isFrustumVisible && !anyUnoccluded;

        }

        private void UpdateCullingBehaviours()
        {
            // When hidden, behaviours are also forced to their outside state, whatever the trigger
            // reports.
            if (!currentCullingStatus.IsVisible())
            {
                foreach (var behaviour in behaviours)
                {
                    if (behaviour.IsInsideVolume) 
                        behaviour.OnSetOutsideBehaviour();
                    if (behaviour.IsVisible) 
                        behaviour.OnSetInvisibleBehaviour();
                }
            }
            else
            {
                foreach (var behaviour in behaviours)
                {
                    // Each behaviour's own flags are checked, so a callback fires only when its
                    // state actually differs.
                    if (!behaviour.IsVisible)
                        behaviour.OnSetVisibleBehaviour();

                    if (currentCullingStatus.isInsideVolume && !behaviour.IsInsideVolume)
                        behaviour.OnSetInsideBehaviour();
                    else if (!currentCullingStatus.isInsideVolume && behaviour.IsInsideVolume)
                        behaviour.OnSetOutsideBehaviour();
                }
            }
        }
        #endregion
        
    }

    /// <summary>
    /// Builds sample points cumulatively: None gives the centre only (1), CenterXZ adds four side
    /// points on X and Z (5), Full adds two on Y (7), and any other value adds eight corners (15).
    /// </summary>
    public class VolumePrecisionUtils
    {
        public static void LoadBounds(List<Vector3> bounds, VolumePrecision precision, CullingTrigger trigger)
        {
            // Cleared first so a reload replaces the points instead of appending to them.
            bounds.Clear();

            var center = trigger.transform.position;

            AddCenter(bounds, center);

            if (precision == VolumePrecision.None) return;

            AddXZ(bounds, trigger, center);

            if (precision == VolumePrecision.CenterXZ) return;

            AddY(bounds, trigger, center);

            if (precision == VolumePrecision.Full) return;

            AddDouble(bounds, trigger, center);
        }
        
        private static void AddCenter(List<Vector3> bounds, Vector3 center)
        {
            bounds.Add(center);
        }

        private static void AddXZ(List<Vector3> bounds, CullingTrigger trigger, Vector3 center)
        {
            bounds.Add(new Vector3(center.x + trigger.Half().x, center.y, center.z));
            bounds.Add(new Vector3(center.x - trigger.Half().x, center.y, center.z));
            bounds.Add(new Vector3(center.x, center.y, center.z + trigger.Half().z));
            bounds.Add(new Vector3(center.x, center.y, center.z - trigger.Half().z));
        }

        private static void AddY(List<Vector3> bounds, CullingTrigger trigger, Vector3 center)
        {
            bounds.Add(new Vector3(center.x, center.y + trigger.Half().y, center.z));
            bounds.Add(new Vector3(center.x, center.y - trigger.Half().y, center.z));
        }

        private static void AddDouble(List<Vector3> bounds, CullingTrigger trigger, Vector3 center)
        {
            // The eight corners of the box spanned by plus or minus Half() on each axis around the
            // centre.
            bounds.Add(new Vector3(
                           center.x + trigger.Half().x, 
                           center.y + trigger.Half().y,
                           center.z + trigger.Half().z));
                
            bounds.Add(new Vector3(
                           center.x - trigger.Half().x, 
                           center.y + trigger.Half().y,
                           center.z - trigger.Half().z));
                
            bounds.Add(new Vector3(
                           center.x + trigger.Half().x, 
                           center.y + trigger.Half().y,
                           center.z - trigger.Half().z));
                
            bounds.Add(new Vector3(
                           center.x - trigger.Half().x, 
                           center.y + trigger.Half().y,
                           center.z + trigger.Half().z));
                
            bounds.Add(new Vector3(
                           center.x + trigger.Half().x, 
                           center.y - trigger.Half().y,
                           center.z + trigger.Half().z));
                
            bounds.Add(new Vector3(
                           center.x - trigger.Half().x, 
                           center.y - trigger.Half().y,
                           center.z - trigger.Half().z));
                
            bounds.Add(new Vector3(
                           center.x + trigger.Half().x, 
                           center.y - trigger.Half().y,
                           center.z - trigger.Half().z));
                
            bounds.Add(new Vector3(
                           center.x - trigger.Half().x, 
                           center.y - trigger.Half().y,
                           center.z + trigger.Half().z));
        }
    }
}
