using System.Collections;
using System.Collections.Generic;
using Core.CullingSystem.Behaviours;
using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// A sphere of the culling groups: gets the visibility and distance level of each camera from the CullingManager
    /// and has its culling behaviours follow the nearest one, through the culling queue.
    /// </summary>
    public class CullingSphere : MonoBehaviour, IOccludable
    {
        #region ====================================================================== References
        public float radius = 1f;

        [SerializeField]
        private bool occludable = false;

        [SerializeField]
        private float occludableDistance = 500f;

        [SerializeField]
        public List<BaseCullingBehaviour> behaviours = new List<BaseCullingBehaviour>();
        #endregion

        #region ====================================================================== Fields
        private CullingQueue queue;
        private OcclusionSettings ocSettings;

        private CullingStatus currentCullingStatus = new CullingStatus();
        private Dictionary<Camera, CullingStatus> cameraCullingStatus = new Dictionary<Camera, CullingStatus>();
        #endregion

        #region ====================================================================== Properties
        public CullingStatus CurrentCullingStatus => currentCullingStatus;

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
            this.queue = queue;
            this.ocSettings = ocSettings;

            if (behaviours.Count == 0)
                behaviours.AddRange(GetComponents<BaseCullingBehaviour>());
            Utilities.RemoveAllNulls(behaviours);

            foreach (var behaviour in behaviours)
            {
                behaviour.Initialize(queue);
                behaviour.OnStatusChanged(currentCullingStatus);
            }

            if (occludable) StartCoroutine(CheckOcclusion());
        }

        /// <summary>
        /// The sphere for the culling group: world position and radius.
        /// </summary>
        public Vector4 PackedSphere()
        {
            var position = transform.position;
            return new Vector4(position.x, position.y, position.z, radius);
        }

        private void OnDestroy()
        {
            foreach (var behaviour in behaviours)
            {
                if (behaviour != null) behaviour.Destroy();
            }
        }
        #endregion

        #region ====================================================================== State
        public void OnStateChanged(Camera camera, bool isVisible, LodLevel lodLevel)
        {
            if (!cameraCullingStatus.TryGetValue(camera, out var status))
                cameraCullingStatus[camera] = status = new CullingStatus();

            status.isFrustumVisible = isVisible;
            status.lodLevel = lodLevel;

            UpdateStatus();
        }

        private void UpdateStatus()
        {
            currentCullingStatus.isFrustumVisible = false;
            currentCullingStatus.isOccluded = true;
            currentCullingStatus.lodLevel = LodLevel.Invalid;

            foreach (var status in cameraCullingStatus.Values)
            {
                // beyond the last distance band the sphere is out of range of that camera
                if (!status.isFrustumVisible || status.lodLevel == LodLevel.Invalid || status.lodLevel > LodLevel.VeryFar)
                    continue;

                currentCullingStatus.isFrustumVisible = true;
                currentCullingStatus.isOccluded &= status.isOccluded;
                if (currentCullingStatus.lodLevel == LodLevel.Invalid || status.lodLevel < currentCullingStatus.lodLevel)
                    currentCullingStatus.lodLevel = status.lodLevel;
            }

            if (!currentCullingStatus.isFrustumVisible)
            {
                currentCullingStatus.isOccluded = false;
                currentCullingStatus.lodLevel = NearestLevel();
            }

            if (queue != null)
                queue.Enqueue(this, ApplyStatus, PriorityOf(currentCullingStatus.lodLevel));
        }

        private LodLevel NearestLevel()
        {
            var nearest = LodLevel.Invalid;
            foreach (var status in cameraCullingStatus.Values)
            {
                if (nearest == LodLevel.Invalid || (status.lodLevel != LodLevel.Invalid && status.lodLevel < nearest))
                    nearest = status.lodLevel;
            }

            return nearest;
        }

        private void ApplyStatus()
        {
            if (this == null) return;

            foreach (var behaviour in behaviours)
            {
                if (behaviour != null) behaviour.OnStatusChanged(currentCullingStatus);
            }
        }

        private static Priority PriorityOf(LodLevel lodLevel)
        {
            switch (lodLevel)
            {
                case LodLevel.VeryNear:
                case LodLevel.Near:
                case LodLevel.MidNear:
                    return Priority.HIGH;
                case LodLevel.Mid:
                case LodLevel.MidFar:
                    return Priority.MEDIUM;
                default:
                    return Priority.LOW;
            }
        }
        #endregion

        #region ====================================================================== Occlusion
        private IEnumerator CheckOcclusion()
        {
            yield return null;

            while (true)
            {
                yield return new WaitForSeconds(Mathf.Max(0.1f, ocSettings.occlusionRate));
                if (!ocSettings.doOcclusion) continue;

                var update = false;
                foreach (var pair in cameraCullingStatus)
                {
                    if (!pair.Value.isFrustumVisible || pair.Key == null)
                        continue;

                    var prevOccluded = pair.Value.isOccluded;
                    pair.Value.isOccluded = IsOccluded(pair.Key.transform.position);
                    if (prevOccluded != pair.Value.isOccluded)
                        update = true;
                }

                if (update)
                    UpdateStatus();
            }
            // ReSharper disable once IteratorNeverReturns
        }

        private bool IsOccluded(Vector3 cameraPosition)
        {
            var center = transform.position;
            if (Vector3.Distance(cameraPosition, center) > occludableDistance)
                return true;

            if (!Physics.Linecast(cameraPosition, center, out var hit, ocSettings.occludingMask, QueryTriggerInteraction.Ignore))
                return false;

            // the object's own colliders do not hide it
            return hit.transform != null && !hit.transform.IsChildOf(transform);
        }
        #endregion
    }
}
