/*
 * Drives the simulator's main logic camera. It builds lookup tables of camera settings and
 * behaviours, creates the driving camera on a pivot of the user's vehicle, and switches that
 * camera between driving and external pivots when input buttons are pressed or the vehicle spawns.
 * Settings come from injected arrays. The vehicle's static camera settings can replace them, and
 * per-scenery overrides captured when the global scenery loads can replace those in turn.
 * InitializeInScene must run after injection and before any pivot or behaviour change, because it
 * fills the tables, registers pivots with the pivot handler and creates mainCamera;
 * FinalizeInScene undoes this. Pivot roots are also exchanged with other network peers so that
 * their pivots join the same pivot handler.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using Perception;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.VR;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Implements IAWSCameraService as a MonoService, so it lives on a GameObject and reads its
    /// AWSCameraConfigurator from that same GameObject.
    /// </summary>
    public class AWSCameraService : MonoService, IAWSCameraService
    {
        private const string logTag = "AWSCameraService";
        
        /// <summary>
        /// Collaborators are set once by ResolveDependencies. The two marked InjectOptional may be
        /// null, and InitializeSettingsAndBehaviours checks _vehicleService for that.
        /// </summary>
        protected IInputService _inputService;
        protected VehicleFactory.IVehicleFactoryService _vehicleFactoryService;
        protected VehicleDynamics.IVehicleService _vehicleService;
        protected IConfiguration _configuration;
        protected IAWSCameraSystem _cameraSystem;
        protected PivotHandler _pivotHandler;
        protected EnvironmentService.IEnvironmentService _environmentService;
        protected IGlobalSceneryService GlobalSceneryService;
        protected IGlobalVRService _globalVrService;
        
        /// <summary>
        /// These are the injected defaults. InitializeSettingsAndBehaviours replaces either array
        /// with the vehicle's own list when that list is non-empty.
        /// </summary>
        protected LogicCameraSetting[] _drivingCameraSettings;
        protected AbstractCameraBehaviourData[] _cameraBehaviourData;
        
        private AWSCameraConfigurator _cameraConfigurator;
        /// <summary>
        /// This is the one camera the service drives. CreateDrivingCamera creates it and
        /// FinalizeInScene destroys it.
        /// </summary>
        protected LogicCamera mainCamera;

        /// <summary>
        /// Maps each behaviour enum value to its data, built from _cameraBehaviourData. The stored
        /// objects are shared: every ChangeBehaviour call writes Target and Pivot into them, so an
        /// entry keeps the last target it was used with.
        /// </summary>
        protected Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>
            behaviourByType;

        /// <summary>
        /// Maps each logic camera kind to its setting. After the table is built, the scenery
        /// overrides in InitializeInScene replace the MAIN, EXTERNAL and VR entries.
        /// </summary>
        protected Dictionary<LOGIC_CAMERAS, LogicCameraSetting>
            settingsByType;

        /// <summary>
        /// Filled by HandleOnGlobalSceneryLoaded; InitializeInScene reads its three override
        /// settings.
        /// </summary>
        protected CameraSceneryData cameraSceneryData;
        /// <summary>
        /// ChangePivot sets this to the GameObject of the last pivot applied to a camera.
        /// </summary>
        private GameObject _currentPivot;

        public Transform MainCamera
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so after
                // FinalizeInScene destroys the camera this returns null instead of throwing.
                if (mainCamera == null)
                {
                    return null;
                }

                return mainCamera.transform;
            }
        }

        /// <summary>
        /// Returns the LogicCamera itself, which is null until CreateDrivingCamera runs.
        /// </summary>
        public ILogicCamera MainLogicCamera
        {
            get { return mainCamera; }
        }

        public GameObject CurrentPivot
        {
            get { return _currentPivot; }
            protected set { _currentPivot = value; }
        }

        /// <summary>
        /// Backing delegate for OnCameraPivotChanged. An event with explicit add and remove
        /// accessors can't be raised by name, so NotifyPivotChanged invokes this field instead.
        /// </summary>
        private CameraPivotChanged _OnCameraPivotChanged;

        public virtual event CameraPivotChanged OnCameraPivotChanged
        {
            add { _OnCameraPivotChanged += value; }
            remove { _OnCameraPivotChanged -= value; }
        }

        public virtual event LogicCameraCreated OnCameraCreated;
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        /// <summary>
        /// Chosen once in CreateDrivingCamera and reused whenever the driving view is restored,
        /// either on spawn or from the driving button.
        /// </summary>
        private CAMERA_BEHAVIOUR _defaultDrivingCameraBehaviour;

        /// <summary>
        /// Zenject calls this through method injection. It stores the collaborators and subscribes
        /// to scenery loads at once, so scenery data that arrives before InitializeInScene still
        /// fills cameraSceneryData.
        /// </summary>
        [Inject]
        public virtual void ResolveDependencies(IInputService inputService,
            [InjectOptional] VehicleFactory.IVehicleFactoryService vehicleFactoryService,
            [InjectOptional] VehicleDynamics.IVehicleService vehicleService,
            IConfiguration configuration,
            IAWSCameraSystem cameraSystem, PivotHandler pivotHandler, EnvironmentService.IEnvironmentService environmentService,
            LogicCameraSetting[] drivingCameraSettings,
            AbstractCameraBehaviourData[] cameraBehaviourData,
            INetworkMessageService networkMessageService,
            IGlobalSceneryService globalSceneryService,
            IGlobalVRService globalVrService
            )
        {
            _inputService = inputService;
            _vehicleFactoryService = vehicleFactoryService;
            _vehicleService = vehicleService;
            _configuration = configuration;
            _cameraSystem = cameraSystem;
            _pivotHandler = pivotHandler;
            _environmentService = environmentService;
            // Looked up on this service's own GameObject; RequestConfiguration uses it.
            _cameraConfigurator = GetComponent<AWSCameraConfigurator>();
            _networkMessageService = networkMessageService;
            GlobalSceneryService = globalSceneryService;
            _globalVrService = globalVrService;

            _drivingCameraSettings = drivingCameraSettings;
            _cameraBehaviourData = cameraBehaviourData;
            
            GlobalSceneryService.OnSceneryLoaded += HandleOnGlobalSceneryLoaded;
        }
        
        /// <summary>
        /// Builds behaviourByType and settingsByType. A vehicle-specific list wins over an injected
        /// array only when it is non-empty, so an empty list keeps the defaults. When two entries
        /// share a key, the indexer assignment lets the later one replace the earlier: two
        /// SIM_DRIVER entries at positions 0 and 3 leave the one at position 3 in the table.
        /// </summary>
        protected virtual void InitializeSettingsAndBehaviours()
        {
            if (_vehicleService != null && _vehicleService.StaticInfo != null && ObjectUtil.IsNotNull(_vehicleService.StaticInfo.CameraSettings))
            {
                if (_vehicleService.StaticInfo.CameraSettings.CameraSettings.Count > 0)
                {
                    _drivingCameraSettings = _vehicleService.StaticInfo.CameraSettings.CameraSettings.ToArray();
                }

                if (_vehicleService.StaticInfo.CameraSettings.BehaviourData.Count > 0)
                {
                    _cameraBehaviourData = _vehicleService.StaticInfo.CameraSettings.BehaviourData.ToArray();
                }
            }
            
            behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);
            if (_vehicleService != null && _vehicleService.StaticInfo != null && ObjectUtil.IsNotNull(_vehicleService.StaticInfo.CameraSettings))
            {
                if (_vehicleService.StaticInfo.CameraSettings.CameraSettings.Count > 0)
                {
                    _drivingCameraSettings = _vehicleService.StaticInfo.CameraSettings.CameraSettings.ToArray();
                }

                if (_vehicleService.StaticInfo.CameraSettings.BehaviourData.Count > 0)
                {
                    _cameraBehaviourData = _vehicleService.StaticInfo.CameraSettings.BehaviourData.ToArray();
                }
            }
            behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);

            for (var i = 0; i < _cameraBehaviourData.Length; i++)
            {
                var behaviourData = _cameraBehaviourData[i];
                behaviourByType[behaviourData.Behaviour] = behaviourData;
            }

            settingsByType = new Dictionary<LOGIC_CAMERAS, LogicCameraSetting>(_drivingCameraSettings.Length);
            for (var i = 0; i < _drivingCameraSettings.Length; i++)
            {
                var setting = _drivingCameraSettings[i];
                settingsByType[setting.CameraType] = setting;
            }
        }

        /// <summary>
        /// Keeps the camera section of the newly loaded scenery. If SceneryData is null, the
        /// previous cameraSceneryData stays.
        /// </summary>
        protected void HandleOnGlobalSceneryLoaded(string scenery)
        {            
            if (GlobalSceneryService.SceneryData != null)
            {
                cameraSceneryData = GlobalSceneryService.SceneryData.cameraSceneryData;
            }
        }

        public virtual void EnableCameras(bool enable)
        {

        }

        /// <summary>
        /// Forwards to mainCamera, so CreateDrivingCamera must have run first.
        /// </summary>
        public virtual void EnableCamerasWithLayer(bool enable, string layer)
        {
            mainCamera.EnableInstancedCamerasWithLayer(enable, layer);
        }

        /// <summary>
        /// Sets the service up for an exercise, and the order of steps matters. The tables must
        /// exist before the scenery overrides write into settingsByType. The network handler is
        /// registered before CreateExternalCameras sends pivot roots. Pivots are added to the pivot
        /// handler before CreateDrivingCamera asks for a driving pivot. The ready and
        /// camera-created events fire only at the end.
        /// </summary>
        public virtual void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second instance reports failure and stops here, leaving itself uninitialised.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, 19, 0x1,
                        string.Format("Service {0} has been instanced twice", ServiceName));
                }

                return;
            }

            InitializeSettingsAndBehaviours();
            
            NetInitialize();
            SubscribeInputs();
            CreateExternalCameras();

            // Each non-null scenery setting replaces the entry for its camera kind, which was
            // loaded from the vehicle or injected settings.
            if (cameraSceneryData.SimulationCameraSetting != null)
            {
                logger.Log(logTag,
                    string.Format("Overriding Simulation Camera Setting [{0}]",
                        cameraSceneryData.SimulationCameraSetting));
                settingsByType[LOGIC_CAMERAS.MAIN] = cameraSceneryData.SimulationCameraSetting;
            }

            if (cameraSceneryData.SimulationExternalCameraSetting != null)
            {
                logger.Log(logTag,
                    string.Format("Overriding Simulation External Camera Setting [{0}]",
                        cameraSceneryData.SimulationExternalCameraSetting));
                settingsByType[LOGIC_CAMERAS.EXTERNAL] = cameraSceneryData.SimulationExternalCameraSetting;
            }

            if (cameraSceneryData.VRCameraSetting != null)
            {
                logger.Log(logTag,
                    string.Format("Overriding VR Camera Setting [{0}]",
                        cameraSceneryData.VRCameraSetting));
                settingsByType[LOGIC_CAMERAS.VR] = cameraSceneryData.VRCameraSetting;
            }

            var camParams = new CamParams(_configuration, exerciseConfiguration);

            // In VR the VR setting is used, otherwise MAIN. The indexer throws
            // KeyNotFoundException if that kind has no entry.
            CreateDrivingCamera(settingsByType[_globalVrService.IsVR() ? LOGIC_CAMERAS.VR : LOGIC_CAMERAS.MAIN],
                camParams);
            // Hands this service to every tunnel and shadow tunnel trigger found at this moment;
            // triggers that appear later are not initialised here.
            FindTunnelTrigger();

            // Both handlers run on each spawn, in subscription order. HandleSpawn moves to the
            // next driving pivot, then HandleOnCompletedSpawn resets to FirstPivot and reapplies
            // the render mode, so the pivot from FirstPivot is the one left applied.
            _vehicleService.OnCompletedSpawn += HandleSpawn;
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;

            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }

            if (OnCameraCreated != null)
            {
                OnCameraCreated();
            }
        }

        private void HandleOnCompletedSpawn()
        {
            SetDrivingBehaviour();
        }

        /// <summary>
        /// FindObjectsOfType returns only active objects, so inactive triggers are skipped.
        /// </summary>
        private void FindTunnelTrigger()
        {
            var triggers = FindObjectsOfType<TunnelTrigger>();
            foreach (var tunnelTrigger in triggers)
            {
                tunnelTrigger.InitializeInScene(this);
            }

            var shadowtriggers = FindObjectsOfType<ShadowTunnelTrigger>();
            foreach (var shadowtunnelTrigger in shadowtriggers)
            {
                shadowtunnelTrigger.InitializeInScene(this);
            }
        }

        /// <summary>
        /// Creates mainCamera through the camera system and puts it on a driving pivot. The
        /// behaviour starts as SIM_DRIVER, an OverrideBehaviour on the pivot can replace it, and VR
        /// mode replaces both. For example, a pivot overriding to any behaviour still ends with VR
        /// when IsVR() is true. The chosen behaviour must be in behaviourByType, or ChangeBehaviour
        /// throws.
        /// </summary>
        public void CreateDrivingCamera(LogicCameraSetting setting, CamParams camParams)
        {
            logger.Log(logTag, string.Format("Creating Driving Camera with setting {0}", setting));
            mainCamera = (LogicCamera) _cameraSystem.CreateCamera(setting, camParams);

            var drivingPivot = NextPivot(PIVOT_TYPE.DRIVING);


            _defaultDrivingCameraBehaviour = CAMERA_BEHAVIOUR.SIM_DRIVER;
            var t = drivingPivot.gameObject.GetComponent<OverrideBehaviour>();
            if (t != null)
            {
                _defaultDrivingCameraBehaviour = t.GetOverrideBehaviourType(PIVOT_TYPE.DRIVING).OverrideCameraBehaviour;
            }

            _defaultDrivingCameraBehaviour =
                _globalVrService.IsVR() ? CAMERA_BEHAVIOUR.VR : _defaultDrivingCameraBehaviour;
            ChangeBehaviour(_defaultDrivingCameraBehaviour, _vehicleService.MainVehicle.Model3D, drivingPivot);
            ChangePivot(drivingPivot, PIVOT_TYPE.DRIVING);
        }

        /// <summary>
        /// Rebinds the camera to the current MainVehicle.Model3D on the next driving pivot, using
        /// the behaviour chosen at creation.
        /// </summary>
        private void HandleSpawn()
        {
            var drivingPivot = NextPivot(PIVOT_TYPE.DRIVING);
            ChangeBehaviour(_defaultDrivingCameraBehaviour, _vehicleService.MainVehicle.Model3D, drivingPivot);
            ChangePivot(drivingPivot, PIVOT_TYPE.DRIVING);
        }

        public Pivot FirstPivot(PIVOT_TYPE pType)
        {
            return _pivotHandler.FirstPivot(PIVOT_SOURCE.LOCAL,pType);
        }

        /// <summary>
        /// Asks the pivot handler for the next local pivot of this type and returns only the first
        /// entry of the list it fills. A null entry is logged as an error and returned as null,
        /// which OnExternal checks for.
        /// </summary>
        public Pivot NextPivot(PIVOT_TYPE pType)
        {
            List<Pivot> pivots;
            _pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, pType, APPLY_ON_CAMERA.PI_CAMERA, out pivots);
            if (pivots[0] != null)
            {
                logger.Log(logTag, string.Format("Next Pivot [{0}]", pType));
            }
            else
            {
                logger.LogError(logTag, string.Format("There isn't pivot with type [{0}]", pType));
            }

            return pivots[0];
        }

        protected void ChangePivot(Pivot pivot, PIVOT_TYPE pType)
        {
            ChangePivot(mainCamera, pivot, pType);
        }

        /// <summary>
        /// CurrentPivot is updated before the camera system moves the camera, and listeners are
        /// notified afterwards, so handlers see the new pivot both in the argument and in
        /// CurrentPivot.
        /// </summary>
        protected void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE pType)
        {
            CurrentPivot = pivot.gameObject;
            _cameraSystem.ChangePivot(camera, pivot, pType);
            NotifyPivotChanged(camera, pivot, pType);
        }

        protected void NotifyPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE pType)
        {
            if (_OnCameraPivotChanged != null)
            {
                _OnCameraPivotChanged(logicCamera, pivot, pType);
            }
        }


        /// <summary>
        /// Writes the target and pivot into the stored data for this behaviour, then applies it to
        /// mainCamera. An unknown behaviour throws SMKException and leaves the camera unchanged.
        /// </summary>
        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {
            AbstractCameraBehaviourData behaviourData;

            if (behaviourByType.TryGetValue(behaviour, out behaviourData))
            {
                behaviourData.Target = target;
                behaviourData.Pivot = pivot;

                _cameraSystem.ChangeBehaviour(mainCamera, behaviourData);
            }
            else
            {
                throw new SMKException(27, 0x6,
                    string.Format("Behaviour of type [{0}] not found", behaviour.ToString()));
            }
        }

        /// <summary>
        /// Works like the overload above, but on any given LogicCamera rather than mainCamera.
        /// </summary>
        public void ChangeBehaviour(LogicCamera cam, CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {
            AbstractCameraBehaviourData behaviourData;

            if (behaviourByType.TryGetValue(behaviour, out behaviourData))
            {
                behaviourData.Target = target;
                behaviourData.Pivot = pivot;

                _cameraSystem.ChangeBehaviour(cam, behaviourData);
            }
            else
            {
                throw new SMKException(27, 0x6,
                    string.Format("Behaviour of type [{0}] not found", behaviour));
            }
        }


        /// <summary>
        /// Applies behaviour data supplied by the caller, which need not be in behaviourByType. Its
        /// Target and Pivot are overwritten before use.
        /// </summary>
        public void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot)
        {
            logger.Log(logTag, string.Format("Change to custom behaviour data. Behaviour [{0}]", behaviourData));
            behaviourData.Target = target;
            behaviourData.Pivot = pivot;

            _cameraSystem.ChangeBehaviour(mainCamera, behaviourData);
        }

        /// <summary>
        /// Registers two sets of pivots with the pivot handler: the vehicle model's own pivots and
        /// a newly instantiated set of external camera pivots attached to the main vehicle. It then
        /// announces both roots to the network. Any exception along the way is caught, reported
        /// through OnServiceFailed and logged, and initialisation continues, in which case
        /// externalCameras may be null.
        /// </summary>
        protected virtual void CreateExternalCameras()
        {
            try
            {
                var pivots = _vehicleService.MainVehicle.Model3D.GetComponentsInChildren<Pivot>();
                externalCameras = _vehicleFactoryService.UserVehicleFactory.IntantiateExternalCameraPivots();
                _vehicleService.MainVehicle.AddChild(externalCameras.transform);
                AddPivots(externalCameras);
                AddPivots(pivots);
                // SendCameras reads a NetworkIdentity on each root, so both objects need one.
                SendCameras(externalCameras.gameObject);
                SendCameras(_vehicleService.MainVehicle.Model3D);
            }
            catch (System.Exception)
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this, 27, 0x2,
                        "Create ExternalCameras failed");
                }

                logger.LogError(logTag, "Create ExternalCameras failed");
            }
        }


        protected virtual void AddPivots(GameObject extCameras)
        {
            Pivot[] pivots = extCameras.GetComponentsInChildren<Pivot>();
            AddPivots(pivots);
        }

        /// <summary>
        /// Local pivots are added with false, while RegisterCameras passes !hasAuthority for pivots
        /// received from peers.
        /// </summary>
        private void AddPivots(Pivot[] pivots)
        {
            for (var i = 0; i < pivots.Length; i++)
            {
                _pivotHandler.AddPivot(pivots[i], false);
            }
        }

        private void OnDriving(InputEventData obj)
        {
            SetDrivingBehaviour();
        }

        /// <summary>
        /// Restores the driving view: the first driving pivot rather than the next one, the default
        /// driving behaviour, and the VR or MAIN render setting.
        /// </summary>
        private void SetDrivingBehaviour()
        {
            var drivingPivot = FirstPivot(PIVOT_TYPE.DRIVING);
            ChangeBehaviour(mainCamera, _defaultDrivingCameraBehaviour, _vehicleService.MainVehicle.Model3D, drivingPivot);
            ChangePivot(drivingPivot, PIVOT_TYPE.DRIVING);
            _cameraSystem.ChangeRenderMode(mainCamera,
                _globalVrService.IsVR()
                    ? settingsByType[LOGIC_CAMERAS.VR]
                    : settingsByType[LOGIC_CAMERAS.MAIN]);
        }

        /// <summary>
        /// Each press steps to the next external pivot. With none available, it returns without
        /// changing the camera.
        /// </summary>
        private void OnExternal(InputEventData obj)
        {
            var extPivot = NextPivot(PIVOT_TYPE.EXTERNAL);
            if (extPivot == null) return;
            SetPivotAndBehaviour(extPivot);
        }

        private void OnTraffic(InputEventData obj)
        {
            logger.Log(logTag, "He pulsado OnTraffic");
        }

        private void OnScene(InputEventData obj)
        {
            logger.Log(logTag, "He pulsado OnScene");
        }

        private void OnCinematic(InputEventData obj)
        {
            logger.Log(logTag, "He pulsado OnCinematic");
        }

        /// <summary>
        /// Needs the AWSCameraConfigurator found on this GameObject in ResolveDependencies.
        /// </summary>
        private void RequestConfiguration(InputEventData inputEventData)
        {
            _cameraConfigurator.Activate();
        }


        /// <summary>
        /// Binds button action ids to handlers. A failure is reported through OnServiceFailed and
        /// logged but not rethrown, so InitializeInScene carries on. The ids must match
        /// UnSubscribeInputs one for one.
        /// </summary>
        protected void SubscribeInputs()
        {
            try
            {
                _inputService.SubscribeButtonPressed(OnDriving, 83);
                _inputService.SubscribeButtonPressed(OnExternal, 84);
                _inputService.SubscribeButtonPressed(OnTraffic, 85);
                _inputService.SubscribeButtonPressed(OnScene, 86);
                _inputService.SubscribeButtonPressed(OnCinematic, 87);
                _inputService.SubscribeButtonPressed(RequestConfiguration, 218);
                // External camera buttons map to pivot positions out of numeric order: 343 gives
                // position 0, 350 gives 1, 349 gives 2, and 344 to 348 give 3 to 7.
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera1, 343);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera2, 350);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera3, 349);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera4, 344);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera5, 345);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera6, 346);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera7, 347);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera8, 348);
                // Seven consecutive ids, 322 to 328, all go to OnUserBehaviorLevel, which tells
                // them apart by action id.
                for (int level = 0; level < 7; level++) _inputService.SubscribeButtonPressed(OnUserBehaviorLevel, 322 + level);
                logger.Log(logTag, "CameraInputs subscribed");
            }
            catch (System.Exception)
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this, 27, 0x1,
                        "Failed subscription to cameras of InputService");
                }

                logger.LogError(logTag, "Failed subscription to cameras of InputService");
            }
        }

        /// <summary>
        /// Must remove exactly the pairs added in SubscribeInputs. Any pair left behind keeps
        /// calling into this service after FinalizeInScene.
        /// </summary>
        protected void UnSubscribeInputs()
        {
            _inputService.UnsubscribeButtonPressed(OnDriving, 83);
            _inputService.UnsubscribeButtonPressed(OnExternal, 84);
            _inputService.UnsubscribeButtonPressed(OnTraffic, 85);
            _inputService.UnsubscribeButtonPressed(OnScene, 86);
            _inputService.UnsubscribeButtonPressed(OnCinematic, 87);
            _inputService.UnsubscribeButtonPressed(RequestConfiguration, 218);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera1, 343);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera2, 350);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera3, 349);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera4, 344);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera5, 345);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera6, 346);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera7, 347);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera8, 348);
            for (int level = 0; level < 7; level++) _inputService.UnsubscribeButtonPressed(OnUserBehaviorLevel, 322 + level);
        }

        // The instructor's breathalyzer (322-325) and tiredness (326-328) levels (User_BreathalyzerNoneLevel...).
        private void OnUserBehaviorLevel(InputEventData data)
        {
            // Turns the action id into an offset. 322 gives 0 and 325 gives 3, both breathalyzer
            // levels; 326 gives 4, which becomes tiredness level 0, and 328 becomes tiredness
            // level 2.
            int level = data.GetActionId() - 322;
            if (level < 4) OnBreathalyerLevel((BreathalyzerLevel)level); else OnTirednessLevel((TirednessLevel)(level - 4));
        }

        /// <summary>
        /// Only tears down the network side, and exceptions are logged rather than propagated.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                NetFinalize();
                logger.Log(logTag, "Camera Service Disposed");
            }
            catch (System.Exception disposeException)
            {
                logger.LogError(logTag,
                    string.Format("Failed disposing camera service. Exception[{0}]", disposeException.Message));
            }
        }
        
        /// <summary>
        /// Only marks the service not ready; cameras, tables and subscriptions stay until
        /// FinalizeInScene.
        /// </summary>
        public virtual void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        /// <summary>
        /// Undoes InitializeInScene. The lookup tables are nulled, so any later behaviour, external
        /// pivot or render change throws until InitializeInScene runs again. Destroy on the
        /// LogicCamera component removes that component, not its GameObject. The scenery
        /// subscription made in ResolveDependencies is removed too, so scenery loads are no longer
        /// captured after this.
        /// </summary>
        public virtual void FinalizeInScene()
        {
            behaviourByType.Clear();
            settingsByType.Clear();
            behaviourByType = null;
            settingsByType = null;
            Destroy(mainCamera);
            GlobalSceneryService.OnSceneryLoaded -= HandleOnGlobalSceneryLoaded;
            _vehicleService.OnCompletedSpawn -= HandleSpawn;
            _vehicleService.OnCompletedSpawn -= HandleOnCompletedSpawn;
            UnSubscribeInputs();
        }

        /// <summary>
        /// These four methods forward to MainLogicCamera, so they need CreateDrivingCamera to have
        /// run.
        /// </summary>
        public void OnBreathalyerLevel(BreathalyzerLevel level)
        {
            MainLogicCamera.ApplyBreathalyerLevel(level);
        }

        public void OnTirednessLevel(TirednessLevel level)
        {
            MainLogicCamera.ApplyTirednessLevel(level);
        }

        public void OnNextTirednessLevel(bool nextLevel)
        {
            MainLogicCamera.ApplyNextTirednessLevel(nextLevel);
        }

        public void OnNextBreathalyerLevel(bool nextLevel)
        {
            MainLogicCamera.ApplyNextBreathalyerLevel(nextLevel);
        }
        
        private void OnChangeExternalCamera1(InputEventData obj)
        {
            ChangeExternalCamera(0);
        }

        private void OnChangeExternalCamera2(InputEventData obj)
        {
            ChangeExternalCamera(1);
        }

        private void OnChangeExternalCamera3(InputEventData obj)
        {
            ChangeExternalCamera(2);
        }

        private void OnChangeExternalCamera4(InputEventData obj)
        {
            ChangeExternalCamera(3);
        }

        private void OnChangeExternalCamera5(InputEventData obj)
        {
            ChangeExternalCamera(4);
        }

        private void OnChangeExternalCamera6(InputEventData obj)
        {
            ChangeExternalCamera(5);
        }

        private void OnChangeExternalCamera7(InputEventData obj)
        {
            ChangeExternalCamera(6);
        }

        private void OnChangeExternalCamera8(InputEventData obj)
        {
            ChangeExternalCamera(7);
        }
        
        /// <summary>
        /// Fetches the pivot at this position from the pivot handler and switches to it as an
        /// external view.
        /// </summary>
        private void ChangeExternalCamera(int posCamera)
        {
            SetPivotAndBehaviour(_pivotHandler.GetPivotInPosition(posCamera));
        }

        /// <summary>
        /// Switches mainCamera to pivot p, which must not be null. Without an OverrideBehaviour on
        /// p, the PARENT behaviour is applied with p itself as the target. With one, the external
        /// override is looked up; its stored data must be a FollowTransformBehaviourData or the
        /// cast throws, and it targets the vehicle model. If the override isn't in behaviourByType,
        /// the behaviour stays as it was, but the pivot and the EXTERNAL render setting are still
        /// applied.
        /// </summary>
        private void SetPivotAndBehaviour(Pivot p)
        {
            CAMERA_BEHAVIOUR behaviour = CAMERA_BEHAVIOUR.PARENT;

            var t = p.GetComponent<OverrideBehaviour>();
            if (t != null)
            {
                behaviour = t.GetOverrideBehaviourType(PIVOT_TYPE.EXTERNAL).OverrideCameraBehaviour;

                AbstractCameraBehaviourData behaviourData;
                if (behaviourByType.TryGetValue(behaviour, out behaviourData))
                {
                    FollowTransformBehaviourData externalFollowBehaviourData =
                        (FollowTransformBehaviourData) behaviourData;
                    externalFollowBehaviourData.Pivot = p;

                    ChangeBehaviour(externalFollowBehaviourData, _vehicleService.MainVehicle.Model3D, p);
                }
            }
            else
            {
                ChangeBehaviour(mainCamera, behaviour, p.gameObject, p);
            }

            ChangePivot(p, PIVOT_TYPE.EXTERNAL);
            _cameraSystem.ChangeRenderMode(mainCamera,
                settingsByType[LOGIC_CAMERAS.EXTERNAL]);
        }

        #region MultiplayerExternalCameras
        /// <summary>
        /// Root of the instantiated external camera pivots. CreateExternalCameras sets it, and
        /// ReceiveCameraPivots resends it to each new peer.
        /// </summary>
        GameObject externalCameras = null;
        private INetworkMessageService _networkMessageService;
        /// <summary>
        /// Peer pivot roots already registered, keyed by network id, so that repeats are ignored.
        /// </summary>
        Dictionary<NetworkInstanceId, GameObject> receivedCameras = null;
        NetworkMessageID receiveCamerasMessageID;
        /// <summary>
        /// Set once any received root yields at least one pivot; nothing here sets it back to
        /// false.
        /// </summary>
        protected bool externalCamerasRegistered = false;
        #endregion

        /// <summary>
        /// Registers this client's handler for VEHICLE_CAMERA_PIVOTS messages and has the server
        /// relay that message type to the other clients. The returned id is kept so NetFinalize can
        /// unregister the handler.
        /// </summary>
        protected void NetInitialize()
        {
            receivedCameras = new Dictionary<NetworkInstanceId, GameObject>();

            receiveCamerasMessageID = _networkMessageService.RegisterClientMessageHandler<NetIdentityNetMessage>(
                NetMessageType.VEHICLE_CAMERA_PIVOTS, ReceiveCameraPivots);
            _networkMessageService.RegisterServerBroadcastOthers<NetIdentityNetMessage>(NetMessageType.VEHICLE_CAMERA_PIVOTS);
        }

        /// <summary>
        /// Drops the record of received peers and unregisters the handler. Pivots already added to
        /// the pivot handler stay there.
        /// </summary>
        protected void NetFinalize()
        {
            if (ObjectUtil.IsNotNull(receivedCameras))
            {
                receivedCameras.Clear();
            }

            receivedCameras = null;
            _networkMessageService.UnRegisterClientMessageHandler(receiveCamerasMessageID);
        }


        /// <summary>
        /// Sends the network id of a pivot root to the server. The root needs a NetworkIdentity;
        /// otherwise GetComponent returns null and reading netId throws.
        /// </summary>
        protected void SendCameras(GameObject localPivots)
        {
            NetworkInstanceId cameraIdentifier = localPivots.GetComponent<NetworkIdentity>().netId;
            logger.Log(logTag,
                string.Format("SendCameras [{0}] with id [{1}]", localPivots.name, cameraIdentifier.Value));
            _networkMessageService.ClientSendMessageToServer((NetMessageType)602, new NetIdentityNetMessage(cameraIdentifier));
        }

        /// <summary>
        /// Handles a peer's pivot root id. Ids not found locally, or already seen, are ignored; a
        /// new id is stored, its pivots are registered, and this client sends its own two roots
        /// back. The duplicate check ends the exchange: A sends its id, B replies with its own, A
        /// answers B once more, and B, already knowing A's id, stops.
        /// </summary>
        protected void ReceiveCameraPivots(BaseNetMessage netMsg)
        {
            NetIdentityNetMessage netMessage = netMsg as NetIdentityNetMessage;
            GameObject go = ClientScene.FindLocalObject(netMessage.instanceId);
            logger.Log(logTag, string.Format("ClientScene.FindLocalObject {0}", netMessage.instanceId));
            if (ObjectUtil.IsNull(go) || receivedCameras.ContainsKey(netMessage.instanceId))
            {
                return;
            }

            logger.Log(logTag, string.Format("Saving camera pivots {0}", go));
            receivedCameras[netMessage.instanceId] = go;

            RegisterCameras(go);

            SendCameras(externalCameras);
            SendCameras(_vehicleService.MainVehicle.Model3D);
        }

        /// <summary>
        /// Adds every pivot under go to the pivot handler, passing true when this client lacks
        /// authority over the object. Objects without a NetworkIdentity are skipped entirely.
        /// </summary>
        protected void RegisterCameras(GameObject go)
        {
            NetworkIdentity networkIdentity = go.GetComponent<NetworkIdentity>();
            if (networkIdentity != null)
            {
                var pivots = go.GetComponentsInChildren<Pivot>();
                for (int i = 0; i < pivots.Length; i++)
                {
                    _pivotHandler.AddPivot(pivots[i], !networkIdentity.hasAuthority);
                }

                if (pivots.Length > 0)
                {
                    externalCamerasRegistered = true;
                }
            }
        }
    }
}
