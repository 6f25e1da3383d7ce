/*
 * Hosts tree and snow culling controllers on a GameObject it creates and registers the scene's
 * cameras with them. After the scene plugin initializes, it starts both systems and waits until
 * the logic cameras exist. It then clears the systems and, after a delay, registers each camera
 * whose culling mask includes the vegetation or water layer, and a camera pivot change runs that
 * registration again. The orchestrator calls InitializeInScene, which adds rearview cameras and,
 * in instructor mode, an additional deformable-surface camera, and FinalizeInExercise, which
 * unhooks handlers and destroys the GameObject. Deformable surfaces reported by the snow system
 * are kept in a list and raised again as events.
 */
using QP.DeformableSurfaceCulling;
using QP.TreeSystem;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.SimulatorModes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using AWSCamera = TellaDor.Services.AWSCamera;

namespace Legacy.Culling
{
    public class CullingManager : IInitializeInScene, IFinalizeInExercise
    {
        public event Action<DeformableSurface> OnDeformableSurfaceSpawn;
        public event Action<DeformableSurface> OnDeformableSurfaceDestroy;

        private GameObject manager;

        private TreeSystemController treeSystem;
        private SnowSystemController snowSystem;

        private ICoroutineService coroutineService;
        private IScenesLoaderPlugin scenes;
        private VehicleDynamics.IVehicleService vehicleService;
        private IOrchestrator orchestrator;
        private IBundleService bundleService;
        private IEnvironmentComponents _environmentComponents;
        private ISimulatorModes _simulatorModes;

        /// <summary>
        /// These may be unbound, so each use of a camera service below checks for null first.
        /// </summary>
        [InjectOptional] private ISceneReplayService replayService;
        [InjectOptional] private IAWSCameraService cameraService;
        [InjectOptional] private IAWSPIPOCameraService pipoCameraService;

        private Camera[] _cameras;
        private Camera[] _rearviewsCameras;

        private Camera[] _additionalCameras;

        /// <summary>
        /// Live list of surfaces the snow system has spawned and not yet destroyed;
        /// CurrentDeformableSurfaces hands it out directly.
        /// </summary>
        private List<DeformableSurface> selfSavedDeformableSurfaces = new List<DeformableSurface>();

        /// <summary>
        /// Zenject fills fields before it calls inject methods, so the optional camera services are
        /// already set when this runs.
        /// </summary>
        [Inject]
        private void Init(IOrchestrator orchestrator, IScenesLoaderPlugin scenes, ICoroutineService coroutineService, VehicleDynamics.IVehicleService vehicleService, IBundleService bundleService, IEnvironmentComponents environmentComponents, ISimulatorModes simulatorModes)
        {
            this.bundleService = bundleService;
            this.orchestrator = orchestrator;
            this.scenes = scenes;
            this.coroutineService = coroutineService;
            this.vehicleService = vehicleService;
            _environmentComponents = environmentComponents;
            _simulatorModes = simulatorModes;

            // The controllers live on this GameObject, and FinalizeInExercise destroys it.
            manager = new GameObject("CullingManager");
            treeSystem = manager.AddComponent<TreeSystemController>();
            snowSystem = manager.AddComponent<SnowSystemController>();

            scenes.OnPluginInitialized += OnSceneLoaded;
            // Only one pivot source is listened to: pipoCameraService takes priority, and
            // cameraService is used only when pipoCameraService is absent.
            if (ObjectUtil.IsNotNull(pipoCameraService))
                pipoCameraService.OnCameraPivotChanged += this.OnPivotChanged;
            if (ObjectUtil.IsNull(pipoCameraService) && ObjectUtil.IsNotNull(cameraService))
                cameraService.OnCameraPivotChanged += this.OnPivotChanged;

            SubscribeToFlow(this.orchestrator);
        }

        private void OnSceneLoaded(IOrchestratorPlugin plugin)
        {
            // Surface handlers are attached before snowSystem.Init, so any surface reported during
            // Init is recorded.
            snowSystem.OnSpawn += AddDeformableSurface;
            snowSystem.OnDestroy += RemoveDeformableSurface;
            treeSystem.Init();
            snowSystem.Init(bundleService);

            // Unsubscribing here makes this setup run only on the first plugin initialization.
            scenes.OnPluginInitialized -= OnSceneLoaded;
            this.coroutineService.StartCoroutine(this, WaitForCamerasToBeCreated());
        }

        private IEnumerator<float> WaitForCamerasToBeCreated()
        {
            // Checks once per frame until each present service has its camera, then forces
            // registration.
            if (ObjectUtil.IsNotNull(cameraService))
                while (ObjectUtil.IsNull(cameraService.MainLogicCamera))
                    yield return CoroutineUtils.WaitForTheNextFrame();
            if (ObjectUtil.IsNotNull(pipoCameraService))
                while (ObjectUtil.IsNull(pipoCameraService.PICamera))
                    yield return CoroutineUtils.WaitForTheNextFrame();

            ForceUpdate();
        }
        
        private void ForceUpdate()
        {
            // Stopping this owner's coroutines cancels any pending wait or registration pass, so
            // only the fresh passes started below run.
            coroutineService.StopAllCoroutines(this);

            // OnPivotChanged ignores the pivot, so null is passed. With both services present, two
            // passes run side by side; both clear at the start and register after the same delay,
            // so both logic cameras end up registered.
            if (ObjectUtil.IsNotNull(cameraService))
                OnPivotChanged(cameraService.MainLogicCamera, null, AWSCamera.PIVOT_TYPE.DRIVING);
            if (ObjectUtil.IsNotNull(pipoCameraService))
                OnPivotChanged(pipoCameraService.POLogicCamera, null, AWSCamera.PIVOT_TYPE.DRIVING);
        }

        private void OnPivotChanged(ILogicCamera logicCamera, AWSCamera.Pivot pivot, AWSCamera.PIVOT_TYPE type)
        {
            // Each call starts its own pass; earlier passes are stopped only by ForceUpdate.
            coroutineService.StartCoroutine(this, SetCullingGroups(logicCamera));
        }

        private IEnumerator<float> SetCullingGroups(ILogicCamera logicCamera)
        {
            treeSystem.ClearSystem(true);
            snowSystem.ClearSystemPivotChanged();

            // wait for environment to de-spawn/spawn
            yield return CoroutineUtils.WaitForSeconds(1.25f);

            // A missing logic camera or camera object ends the pass after the clear, with nothing
            // registered; each pass overwrites _cameras.
            if (logicCamera != null && logicCamera.CameraGameObject != null) {
                _cameras = logicCamera.CameraGameObject.GetComponentsInChildren<Camera>();

                if (_cameras.Length != 0)
                    SetCullingGroups(_cameras);

                yield break;
            }
        }

        private void SetCullingGroups(Camera[] cameras)
        {
            // A camera whose mask includes both layers is registered with both systems; a camera
            // with neither layer is skipped.
            foreach (Camera c in cameras)
                if (((LayerMask)c.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("G_Vegetation"))) // vegetation
                    treeSystem.SetCullingGroupForCamera(c);

            foreach (Camera c in cameras)
                if (((LayerMask)c.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("Water"))) // deformables
                    snowSystem.SetCullingGroupForCamera(c);
        }

        private void SetCullingGroupsRearviews(Camera[] cameras)
        {
            // Uses the same layer filters as the main cameras, but registers through the
            // rearview-specific calls.
            foreach (Camera c in cameras)
                if (((LayerMask)c.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("G_Vegetation"))) // vegetation
                    treeSystem.SetCullingGroupForRearview(c);

            foreach (Camera c in cameras)
                if (((LayerMask)c.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("Water"))) // deformables
                    snowSystem.SetCullingGroupForRearview(c);
        }

        private void SetCullingGroupsAdditional(Camera[] cameras)
        {
            // No layer filter here: every camera passed in is registered with the snow system.
            foreach (Camera c in cameras)
                snowSystem.SetCullingGroupForAdditional(c);
        }

        public List<DeformableSurface> CurrentDeformableSurfaces()
        {
            // Returns the live list, not a copy, so it changes as surfaces spawn and is emptied by
            // FinalizeInExercise.
            return selfSavedDeformableSurfaces;
        }

        private void AddDeformableSurface(DeformableSurface deformableSurface)
        {
            selfSavedDeformableSurfaces.Add(deformableSurface);

            if (ObjectUtil.IsNotNull(OnDeformableSurfaceSpawn))
                OnDeformableSurfaceSpawn(deformableSurface);
        }
        private void RemoveDeformableSurface(DeformableSurface deformableSurface)
        {
            // Removing a surface that is not in the list changes nothing, but the destroy event is
            // still raised.
            selfSavedDeformableSurfaces.Remove(deformableSurface);
            
            if (ObjectUtil.IsNotNull(OnDeformableSurfaceDestroy))
                OnDeformableSurfaceDestroy(deformableSurface);
        }

        public void InitializeInScene()
        {
            // Takes the Camera on each object that carries RearviewCameras.
            _rearviewsCameras = UnityEngine.Object.FindObjectsOfType<RearviewCameras>().Select(r => r.GetComponent<Camera>()).ToArray();
            SetCullingGroupsRearviews(_rearviewsCameras);

            // The ready handler is hooked only in instructor mode with a deformable-surface
            // environment present; FinalizeInExercise checks the same condition before unhooking
            // it.
            if (_simulatorModes.IsInstructorMode() && ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment)) {
                _environmentComponents.DeformableSurfaceEnvironment.OnDSReady += OnDSReady;
            }

            ForceUpdate();
        }

        private void OnDSReady()
        {
            if (ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment)) {
                _additionalCameras = new Camera[] { _environmentComponents.DeformableSurfaceEnvironment.AdditionalCamera };
                SetCullingGroupsAdditional(_additionalCameras);
            }
        }

        public void FinalizeInExercise()
        {
            vehicleService.OnCompletedSpawn -= ForceUpdate;
            snowSystem.OnSpawn -= AddDeformableSurface;
            snowSystem.OnDestroy -= RemoveDeformableSurface;

            if (_simulatorModes.IsInstructorMode() && ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment))
                _environmentComponents.DeformableSurfaceEnvironment.OnDSReady -= OnDSReady;

            selfSavedDeformableSurfaces.Clear();
            snowSystem.Close();

            // Requires InitializeInScene to have run, since _rearviewsCameras is cleared without a
            // null check; _additionalCameras is checked because OnDSReady may never have fired.
            Array.Clear(_rearviewsCameras, 0, _rearviewsCameras.Length);
            _rearviewsCameras = null;
            if (ObjectUtil.IsNotNull(_additionalCameras)) {
                Array.Clear(_additionalCameras, 0, _additionalCameras.Length);
                _additionalCameras = null;
            }

            // Destroying the GameObject also removes the tree and snow controllers added to it.
            GameObject.Destroy(manager);
        }

        /// <summary>
        /// Registering with the orchestrator is what makes it call InitializeInScene and
        /// FinalizeInExercise.
        /// </summary>
        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
            orchestrator.SubscribeFinalizeInExercise(this);
        }
    }
}
