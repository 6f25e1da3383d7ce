/*
 * Builds and runs a culling setup over the CullingSphere and CullingVolume objects found in the
 * scene. InitializeCulling starts the queue, initializes spheres and volumes with it and the
 * occlusion settings, packs the spheres into a bounding sphere array, and prepares the event stack
 * and debugger before registering cameras that asked to join early. Each camera gets its own Unity
 * CullingGroup over that shared array, and the group's callbacks only push events. Update then
 * pops them all and hands each one to the sphere at the event's index. FinalizeCulling tears this
 * down, and RestartCullingCameras rebuilds the groups for the same cameras.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Core.CullingSystem
{
    [RequireComponent(typeof(CullingQueue))]
    [RequireComponent(typeof(CullingDebugger))]
    public class CullingManager : MonoBehaviour
    {
        #region ====================================================================== References - Serialized
        /// <summary>
        /// Default distance bands given to each camera's CullingGroup unless that camera overrides
        /// them; the band index an event reports is cast to LodLevel.
        /// </summary>
        [SerializeField]
        public float[] lodDistances = new float[7];

        [SerializeField] public OcclusionSettings ocSettings = new OcclusionSettings();

        [SerializeField] public int eventSize = 100;
        #endregion

        public bool debug = false;

        #region ====================================================================== Fields
        private CullingEventStack eventStack;
        private List<CullingGroup> cullingGroups;
        /// <summary>
        /// Cameras that called AddCamera before initialization; AddEarlyCameras drains this list.
        /// </summary>
        private List<CullingCamera> notAddedCameras = new List<CullingCamera>();
        /// <summary>
        /// Cameras that currently have a CullingGroup, kept so RestartCullingCameras can register
        /// them again.
        /// </summary>
        private List<CullingCamera> addedCameras = new List<CullingCamera>();
        private CullingSphere[] cullingSpheres;
        private CullingVolume[] cullingVolumes;
        /// <summary>
        /// Index-aligned with cullingSpheres, so an event's index selects the matching sphere
        /// component.
        /// </summary>
        private BoundingSphere[] boundingSpheres;
        private CullingDebugger debugger;
        private CullingQueue queue;
        private bool initialized = false;
        #endregion
        
        #region ====================================================================== Properties
        public CullingSphere[] CullingSpheres => cullingSpheres;
        #endregion
        
        #region ====================================================================== Initialization
        [ContextMenu("Initialize")]
        public void InitializeCulling()
        {
            cullingGroups = new List<CullingGroup>();

            queue = GetComponent<CullingQueue>();
            queue.Initialize();

            cullingSpheres = FindCullingSpheres();
            // Spheres are initialized before the bounding array is built, and the array reads
            // PackedSphere only here, so later movement is not reflected in it.
            InitializeCullingSpheres(cullingSpheres);
            boundingSpheres = GenerateBoundingSpheres(cullingSpheres);

            cullingVolumes = FindCullingVolumes();
            InitializeCullingVolumes(cullingVolumes);
            
            eventStack = new CullingEventStack(cullingSpheres.Length * 2);

            debugger = GetComponent<CullingDebugger>();
            debugger.InitializeDebugger();

            // Must be set before AddEarlyCameras, otherwise each camera's AddCamera would add it
            // back to notAddedCameras while that list is being iterated, which throws.
            initialized = true;

            AddEarlyCameras();
        }

        private void AddEarlyCameras() 
        {
            foreach (var camera in notAddedCameras) {
                camera.AddCamera(this);
            }

            notAddedCameras.Clear();
        }

        public void AddCamera(CullingCamera cullingCamera, Camera camera, float[] cameraLodDistances, bool overrideCullDistances)
        {
            // Before initialization the camera is only remembered; its distances are requested
            // again when it is re-added.
            if(!initialized) 
            {
                notAddedCameras.Add(cullingCamera);
                return;
            }

            addedCameras.Add(cullingCamera);

            // The group uses the camera's override distances if requested, else the manager's
            // lodDistances, and measures distance from the camera's transform.
            cullingGroups.Add(GenerateCullingGroup(boundingSpheres, camera, overrideCullDistances ? cameraLodDistances : lodDistances));
            AddCameraToVolumes(camera);

            // Turns the camera off for one frame and back on in the next.
            StartCoroutine(InitializeCamera(camera));
        }

        private void AddCameraToVolumes(Camera camera)
        {
            foreach (var volume in cullingVolumes)
            {
                volume.AddCamera(camera);
            }
        }

        private IEnumerator InitializeCamera(Camera camera)
        {
            camera.enabled = false;
            yield return null;
            camera.enabled = true;
        }

        private void OnDestroy()
        {
            if (initialized) FinalizeCulling();
        }
        #endregion

        #region ====================================================================== Finalization
        [ContextMenu("Finalize")]
        public void FinalizeCulling()
        {
            // Cleared first so Update stops touching the event stack and OnDestroy does not
            // finalize a second time.
            initialized = false;
            debugger.FinalizeDebugger();
            queue.Finalize();

            DisposeCullingGroups();

            notAddedCameras.Clear();
            addedCameras.Clear();

            addedCameras = new List<CullingCamera>();

            cullingSpheres = null;
            boundingSpheres = null;

            notAddedCameras = new List<CullingCamera>();
            cullingVolumes = null;
        }

        public void RestartCullingCameras() 
        {
            DisposeCullingGroups();
            // DisposeCullingGroups sets the list to null, so a new one is needed before any camera
            // is added back.
            cullingGroups = new List<CullingGroup>();

            // Every registered camera becomes pending again; because initialized stays true,
            // AddEarlyCameras re-adds each at once with a new group and new volume status.
            notAddedCameras.AddRange(addedCameras);
            addedCameras.Clear();

            AddEarlyCameras();
        }

        private void DisposeCullingGroups() {
            foreach (var cullingGroup in cullingGroups) {
                // The callback that captures the camera is detached before the group is disposed.
                cullingGroup.onStateChanged = null;
                cullingGroup.Dispose();
            }

            cullingGroups.Clear();
            cullingGroups = null;
        }
        #endregion

        #region ====================================================================== Utilities
        private CullingSphere[] FindCullingSpheres() {
            return FindObjectsOfType<CullingSphere>();
        }
        private CullingVolume[] FindCullingVolumes()
        {
            return FindObjectsOfType<CullingVolume>();
        }
        private void InitializeCullingSpheres(CullingSphere[] spheres) {
            foreach (var cullingSphere in spheres)
            {
                if (cullingSphere == null)
                {
                    Debug.LogWarning("[Culling System] Null Sphere");
                    continue;
                }
                
                cullingSphere.Initialize(queue, ocSettings);
            }
        }
        
        private void InitializeCullingVolumes(CullingVolume[] volumes)
        {
            foreach (var cullingVolume in volumes)
            {
                if (cullingVolume == null)
                {
                    Debug.LogWarning("[Culling System] Null Volume");
                    continue;
                }
                
                cullingVolume.Initialize(queue, ocSettings);
            }
        }
        
        private BoundingSphere[] GenerateBoundingSpheres(CullingSphere[] spheres) {
            var boundingSpheres = new BoundingSphere[spheres.Length];
            for (var i = 0; i < spheres.Length; i++) {
                boundingSpheres[i] = new BoundingSphere(spheres[i].PackedSphere());
            }

            return boundingSpheres;
        }

        private CullingGroup GenerateCullingGroup(BoundingSphere[] boundingSpheres, Camera camera, float[] distances) {
            var cullingGroup = new CullingGroup {
                targetCamera = camera
            };
            cullingGroup.SetBoundingSpheres(boundingSpheres);
            cullingGroup.SetBoundingSphereCount(boundingSpheres.Length);
            cullingGroup.SetBoundingDistances(distances);
            cullingGroup.SetDistanceReferencePoint(camera.transform);
            // The lambda captures the camera so each queued event knows which camera produced it.
            cullingGroup.onStateChanged += (cullingEvent) => EnqueueOnStateChanged(camera, cullingEvent);
            return cullingGroup;
        }
        #endregion

        #region ====================================================================== Event Stack
        private void EnqueueOnStateChanged(Camera camera, CullingGroupEvent cullingEvent) {
            eventStack.Push(camera, cullingEvent);
        }

        private void ApplyOnStateChanged(CullingEvent cullingEvent)
        {
            // The event's currentDistance is a band index: with distances {10, 50}, a distance of
            // 30 falls in band 1, passed on as LodLevel 1.
            cullingSpheres[cullingEvent.@event.index].OnStateChanged(cullingEvent.camera, cullingEvent.@event.isVisible, (LodLevel) cullingEvent.@event.currentDistance);
            // The debugger is only updated while the manager's debug flag is on.
            if (debug) debugger.OnChangeSphere(cullingSpheres[cullingEvent.@event.index]);
        }
        #endregion

        #region ====================================================================== Main Loop
        private void Update()
        {
            if (!initialized) return;
            
            // Drains every event pushed since the last frame, so sphere state changes happen in
            // Update rather than inside the CullingGroup callback.
            while (eventStack.Any())
                ApplyOnStateChanged(eventStack.Pop());
        }
        #endregion
    }
}
