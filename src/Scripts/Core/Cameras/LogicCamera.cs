namespace TellaDor.Services
{
    using Core.CullingSystem;
    using DigitalRuby.AdvancedPolygonCollider;
    using Log;
    using Perception;
    using TellaDor.Extensions;
    using TellaDor.Services.AWSCamera;
    using TellaDor.Services.EnvironmentService;
    using TellaDor.Vehicles;
    using Smaa;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using VehicleDynamics;
    using Zenject;
    using Debug = UnityEngine.Debug;

    /// <summary>
    /// Logic camera.
    /// </summary>
    public class LogicCamera : MonoBehaviour, ILogicCamera, IVRLogicCameraExtension
    {
        /// <summary>
        /// Gets the camera cameras.
        /// </summary>
        public Camera[] EnvironmentCameras
        {
            get
            {
                // Returns a copy. Throws if the environment key was never added, or after
                // DestroyLogicCamera has set the dictionary to null.
                return this.cameraDictionary[LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT].ToArray();
            }
        }

        /// <summary>
        /// Gets the camera cameras.
        /// </summary>
        public Camera[] GlobalCameras
        {
            get
            {
                // Returns a copy with the same preconditions as EnvironmentCameras.
                return this.cameraDictionary[LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL].ToArray();
            }
        }

        /// <summary>
        /// Gets the camera pivot.
        /// </summary>
        public ICameraBehaviourData CurrentBehaviour { get; private set; }
        
        
        /// <summary>
        /// Gets or sets a value indicating whether free camera input events are enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool EnableFreeCameraInputEvents
        {
            get
            {
                // The FSM must define a bool variable named EnableInputs.
                return this._FSM.FsmVariables.GetFsmBool("EnableInputs").Value;
            }

            set
            {
                this._FSM.FsmVariables.GetFsmBool("EnableInputs").Value = value;
            }
        }

        /// <summary>
        /// All instanced cameras.
        /// </summary>
        private List<GameObject> InstancedCameras
        {
            get
            {
                // Recreated on demand, so the list can be read again after DestroyLogicCamera sets
                // it to null.
                if (this._instancedCameras == null)
                {
                    this._instancedCameras = new List<GameObject>();
                }

                return this._instancedCameras;
            }

            set
            {
                this._instancedCameras = value;
            }
        }
        
        /// <summary>
        /// Filled by InstanceCameras with the environment and global keys. EnableCameras can add
        /// other layer types.
        /// </summary>
        private System.Collections.Generic.Dictionary<LOGIC_CAMERA_LAYER_TYPE, List<Camera>> cameraDictionary = new System.Collections.Generic.Dictionary<LOGIC_CAMERA_LAYER_TYPE, List<Camera>>(4);

        /// <summary>
        /// The initial logic camera settings.
        /// </summary>
        public CameraVehicleData[] configs;

        /// <summary>
        /// The environment camera template.
        /// </summary>
        private GameObject _environmentCameraTemplate;

        /// <summary>
        /// The global camera template.
        /// </summary>
        private GameObject _globalCameraTemplate;

        /// <summary>
        /// The environment service dependence.
        /// </summary>
        private IGlobalCameraService globalCameraService;

        /// <summary>
        /// The vehicle service dependence.
        /// </summary>
        private IVehicleService vehicleService;

        /// <summary>
        /// The vehicle service dependence.
        /// </summary>
        private global::TellaDor.Services.EnvironmentService.IEnvironmentService environmentService;

        /// <summary>
        /// The context service dependence.
        /// </summary>
        private IContextService contextService;

        /// <summary>
        /// The camera perception controller.
        /// </summary>
        private CameraPerceptionController cameraPerceptionController;

        /// <summary>
        /// The camera perception controller.
        /// </summary>
        public CameraPerceptionController PerceptionController
        {
            get
            {
                return cameraPerceptionController;
            }
        }

        /// <summary>
        /// The cameraCollider.
        /// </summary>
        private Collider cameraCollider;

        /// <summary>
        /// The cameraCollider.
        /// </summary>
        public Collider CameraCollider
        {
            get
            {
                return cameraCollider;
            }
        }

        /// <summary>
        /// The camera index.
        /// </summary>
        private int index;

        /// <summary>
        /// The UserBehavior of the camera for tweak effects.
        /// </summary>
        private UserBehavior _userBehavior;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public GameObject CameraGameObject
        {
            get
            {
                return gameObject;
            }
        }

        /// <summary>
        /// Log logger
        /// </summary>
        private static IExtendedLogger logger = LogManager.Instance.GetLogger();

        /// <summary>
        /// The logger log tag
        /// </summary>
        private static string logTag = "LogicCamera";
        /// <summary>
        /// Full screen width
        /// </summary>
        private int ScreenWidth
        {
            get
            {
                return Screen.width;
            }
        }

        /// <summary>
        /// All instanced cameras
        /// </summary>
        private List<GameObject> _instancedCameras;

        /// <summary>
        /// Component setting.
        /// </summary>
        private LogicCameraSetting _setting;

        /// <summary>
        /// The component FSM.
        /// </summary>
        private PlayMakerFSM _FSM;

        /// <summary>
        /// The target variable.
        /// </summary>
        private HutongGames.PlayMaker.FsmGameObject _targetVar;

        /// <summary>
        /// The pivot variable.
        /// </summary>
        private HutongGames.PlayMaker.FsmGameObject _pivotVar;

        /// <summary>
        /// The BEHAVIOR variable.
        /// </summary>
        private HutongGames.PlayMaker.FsmObject _behaviourDataVar;

        /// <summary>
        /// Indicates whether the AUDIO LISTENER has been added
        /// </summary>
        private bool audioListenerHasBeenAdded = false;

        /// <summary>
        /// Cameras root transform.
        /// </summary>
        private Transform _camerasRoot;

        /// <summary>
        /// Cameras root transform.
        /// </summary>
        private GameObject _canvasRoot;

        /// <summary>
        /// Cameras root transform.
        /// </summary>
        private Transform CamerasRoot
        {
            get
            {
                // Lazy lookup so the root is found even if it is used before Awake assigns it.
                if (_camerasRoot == null)
                {
                    _camerasRoot = TransformUtils.FindChildByName(transform, "Cameras");
                }

                return _camerasRoot;
            }
            set { _camerasRoot = value; }
        }

        /// <summary>
        /// Cameras root transform.
        /// </summary>
        private GameObject CanvasRoot
        {
            get
            {
                if (_canvasRoot == null)
                {
                    _canvasRoot = TransformUtils.FindChildByName(transform, "Canvas").gameObject;
                }

                return _canvasRoot;
            }
            set { _canvasRoot = value; }
        }

        /// <summary>
        /// Indicates whether the scene is being changed
        /// </summary>
        private bool isCreatingCameras;

        /// <summary>
        /// The VR cameras HUD.
        /// </summary>
        [SerializeField]
        private Camera _VRHudCameraForBothEyes;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public LogicCameraSetting Setting
        {
            get
            {
                return this._setting;
            }
        }

        /// <summary>
        /// The raycast under the roof.
        /// </summary>
        private RaycastUnderRoof _raycastUnderRoof;

        /// <summary>
        /// The ray cast for ceiling.
        /// </summary>
        private IEnumerator _rayCastForCeiling;

        /// <summary>
        /// The vehicle enter in zone.
        /// </summary>
        private VehicleEnterInZone _vehicleEnterInZone;

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        private void Awake()
        {
            this._FSM = GetComponent<PlayMakerFSM>();
            // Lets the FSM's LateUpdate actions run, so camera moves can happen after objects have
            // moved in the frame.
            this._FSM.Fsm.HandleLateUpdate = true;
            this._targetVar = this._FSM.FsmVariables.GetFsmGameObject("BehaviourTarget");
            this._pivotVar = this._FSM.FsmVariables.GetFsmGameObject("BehaviourPivot");
            this._behaviourDataVar = this._FSM.FsmVariables.GetFsmObject("BehaviourData");
            // Cached here as well as lazily in the getters, since Init may use CamerasRoot and the
            // getters cover either call order.
            this._camerasRoot = TransformUtils.FindChildByName(transform, "Cameras");
            // A child named Canvas is needed here. Without it, .gameObject is read from a missing
            // transform.
            this._canvasRoot = TransformUtils.FindChildByName(transform, "Canvas").gameObject;
            cameraPerceptionController = GetComponent<CameraPerceptionController>();
            cameraCollider = GetComponent<Collider>();
            this._userBehavior = GetComponent<UserBehavior>();
        }


        /// <summary>
        /// Injet dependencies and include partial initializations.
        /// </summary>
        /// <param name="iGlobalCameraService">The global camera service dependence.</param>
        /// <param name="iVehicleService">The vehicle service dependence.</param>
        /// <param name="iEnvironmentService">The environment service dependence.</param>
        /// <param name="IsVR"> IsVr?1 indicate that the application is running for VR system </param>
        /// <param name="raycastUnderRoof">Is the raycast under the roof.</param>
        /// <param name="vehicleEnterInZone">Is the vehicle enter in some zone?</param>
        /// <param name="iContextService">The context service dependence.</param>
        /// <param name="setting">The initial logic camera setting.</param>
        /// <param name="environmentCameraTemplate">Environment camera template.</param>
        /// <param name="globalCameraTemplate">Global cameras template.</param>
        /// <param name="camParams">Camera object parameters</param>
        [Inject]
        private void Init(IGlobalCameraService iGlobalCameraService,
            IVehicleService iVehicleService,
           global::TellaDor.Services.EnvironmentService.IEnvironmentService iEnvironmentService,
            bool IsVR,
            IContextService iContextService,
            [InjectOptional] LogicCameraSetting setting,
            [Inject(Id = "environmentCameraTemplate")] GameObject environmentCameraTemplate,
            [Inject(Id = "globalCameraTemplate")] GameObject globalCameraTemplate,
            [Inject(Id = "CamParams")] CamParams camParams,
            [InjectOptional] RaycastUnderRoof raycastUnderRoof,
            [InjectOptional] VehicleEnterInZone vehicleEnterInZone)
        {
            this._setting = setting;
            this._environmentCameraTemplate = environmentCameraTemplate;
            this._globalCameraTemplate = globalCameraTemplate;
            this._vehicleEnterInZone = vehicleEnterInZone;
            this.globalCameraService = iGlobalCameraService;
            this.vehicleService = iVehicleService;
            this.environmentService = iEnvironmentService;
            this.contextService = iContextService;
            this._raycastUnderRoof = raycastUnderRoof;

            this.EnableVRHudCameras(IsVR);

            // InstanceCameras must run before ConfigureCameras, because ConfigureCameras reads the
            // layer children it creates. Although setting is injected optionally, it must not be
            // null here.
            this.InstanceCameras(this._setting);
            this.ConfigureCameras(this._setting);

            // User behaviour effects act on EnvironmentCameras, so they have to be set up after
            // the cameras exist.
            if(camParams.userBehavior && !camParams.isPI)
                this.InitUserBehaviorEffects();
            else
                this.RemoveUserBehavior();

            // Removed again in DestroyLogicCamera.
            environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;
            // The ready handler is needed only when a roof raycaster was injected. It unsubscribes
            // itself, so it runs once.
            if (null != raycastUnderRoof)
            {
                this.environmentService.OnServiceReady += this.HandleEnvironmentReady;
            }
        }

        /// <summary>
        /// Handles the environment ready.
        /// </summary>
        /// <param name="service">The service.</param>
        private void HandleEnvironmentReady(IService service)
        {
            this.environmentService.OnServiceReady -= this.HandleEnvironmentReady;
            this._raycastUnderRoof.CasterTransform = this.transform;
            // The roof check is repeated every 2 seconds.
            this._raycastUnderRoof.RaycastIntervalInSeconds = 2;
            this._raycastUnderRoof.OnUnderRoof += this.HandleUnderRoof;
            // Kept in a field. The coroutine runs on this MonoBehaviour and ends with it.
            this._rayCastForCeiling = this._raycastUnderRoof.RayCastForCeiling();
            StartCoroutine(_rayCastForCeiling);
        }

        /// <summary>
        /// Handles the under roof.
        /// </summary>
        /// <param name="inside">if set to <c>true</c> [inside].</param>
        private void HandleUnderRoof(bool inside)
        {
            // VehicleEnterInZone is an optional injection and may be null.
            this._vehicleEnterInZone?.Fire(inside);
        }

        /// <summary>
        /// Changes the behaviour.
        /// </summary>
        /// <param name="behaviour">The target behaviour to be used.</param>
        public void ChangeBehaviour(TellaDor.Services.AWSCamera.ICameraBehaviourData behaviour)
        {
            if (behaviour == null)
            {
                logger.LogError(logTag, "Camera Behaviour is null. Cannot change camera behaviour");
                return;
            }

            // Update the target and the pivot
            this._behaviourDataVar.Value = (UnityEngine.Object)behaviour;
            if (behaviour.Target != null)
            {
                this._targetVar.Value = behaviour.Target;
            }

            if (behaviour.Pivot != null)
            {
                this._pivotVar.Value = behaviour.Pivot.gameObject;
            }

            // Send an event with the same name as the behaviour
            this._FSM.SendEvent(behaviour.Behaviour.ToString());
            // Updated only after the event is sent. A null behaviour leaves it unchanged.
            this.CurrentBehaviour = behaviour;
        }


        /// <summary>
        /// Changes the pivot data.
        /// </summary>
        /// <param name="pivot">The target pivot.</param>
        /// <param name="type">The target pivot type.</param>
        public void ChangePivot(TellaDor.Services.AWSCamera.Pivot pivot, TellaDor.Services.AWSCamera.PIVOT_TYPE type)
        {
            TellaDor.Services.AWSCamera.PivotTypeIsUsed pivotType = pivot.GetPivotTypeInfo(type);
            this.transform.localPosition = pivotType.PositionOffset;
            this.transform.localEulerAngles = pivotType.RotationOffset;
        }

        /// <summary>
        /// Changes the instanced cameras update mode.
        /// </summary>
        /// <param name="setting">The target setting.</param>
        /// <param name="changeRenderModeCompleteAction">The action to execute when the change has been done.</param>
        public void ChangeRenderMode(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction)
        {
            // A change that arrives while one is in progress is dropped, and its completion
            // callback is not invoked.
            if(this.isCreatingCameras)
            {
                return;
            }

            this.isCreatingCameras = true;
            this.ConfigureNewCameraSettings(setting);
            changeRenderModeCompleteAction?.Invoke(this);
        }

        /// <summary>
        /// Configures the new camera settings.
        /// </summary>
        /// <param name="setting">Setting.</param>
        private void ConfigureNewCameraSettings(LogicCameraSetting setting)
        {
            // Control to know if some layers is not setted
            Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool> settedLayers = new Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool>(3)
            {
                // Environment layer is not initialized by default
                { LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT, false },
            };

            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                LogicCameraLayer layer = setting.CameraLayersWithNumber[i].layer;
                this.EnableCameras(setting, layer, settedLayers);
            }

            this.DeactivatedCameras(settedLayers);
            this.ConfigureCameras(setting);

            this.isCreatingCameras = false;
            this._setting = setting;
        }

        /// <summary>
        /// Sets the all cameras of the layer.
        /// </summary>
        /// <param name="setting">Setting.</param>
        /// <param name="layer">Layer.</param>
        /// <param name="settedLayer">Set layer.</param>
        private void EnableCameras(LogicCameraSetting setting, LogicCameraLayer layer, Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool> settedLayer)
        {
            // The setting-wide NumberOfCameras decides how many cameras stay active, not the
            // per-layer count. No camera is ever created here. With three existing cameras and
            // NumberOfCameras 2, the third is deactivated.
            int numberOfCameras = setting.NumberOfCameras;
            // Throws if the layer type was never added to the dictionary by InstanceCameras.
            List<Camera> cameras = (this.cameraDictionary[layer.LayerType]);
            settedLayer[layer.LayerType] = true;

            for (int i = 0; i < cameras.Count; i++)
            {
                bool enabled = i < numberOfCameras;
                cameras[i].gameObject.SetActive(enabled);
                if (enabled)
                {
                    this.ConfigureUnityCameraSetting(layer, (cameras[i].gameObject));
                }
            }
        }

        /// <summary>
        /// Deactivateds the cameras.
        /// </summary>
        /// <param name="settedLayers">Setted layers.</param>
        private void DeactivatedCameras(Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool> settedLayers)
        {
            foreach (KeyValuePair<LOGIC_CAMERA_LAYER_TYPE, bool> entry in settedLayers)
            {
                if (!entry.Value)
                {
                    foreach (Camera camera in this.cameraDictionary[entry.Key])
                    {
                        camera.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables cameras.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        public void EnableInstancedCameras(bool enable)
        {
            StartCoroutine(DelayedEnableCameras(enable));
        }


        /// <summary>
        /// Delateds the enable cameras.
        /// </summary>
        /// <returns>The enable cameras.</returns>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        private IEnumerator DelayedEnableCameras(bool enable)
        {
            // DelayedEnableCameras reads the backing field directly, so it waits until cameras
            // have been instanced. It keeps polling for as long as none exist.
            while (this._instancedCameras == null || this._instancedCameras.Count <= 0)
            {
                yield return new WaitForEndOfFrame();
            }

            // One more frame, so the cameras created in the frame the wait ended are fully set up
            // before they are toggled.
            yield return new WaitForEndOfFrame();

            Debug.Log(">>>>>>>>>>>>>>>>>> ENABLE CAMERAS = " + enable);
            foreach (GameObject cam in this._instancedCameras)
            {
                Debug.Log("Enabling " + cam.gameObject.name);
                cam.SetActive(enable);
                Debug.Log("done");
                // One camera is toggled per frame to spread the activation cost.
                yield return null;
            }
        }


        /// <summary>
        /// Enables or disables cameras.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        /// <param name="layer">Layer where to change value</param>
        public void EnableInstancedCamerasWithLayer(bool enable, string layer)
        {
            StartCoroutine(this.DelayedEnableCamerasWithLayer(enable, layer));
        }

        /// <summary>
        /// Delayeds the enable cameras.
        /// </summary>
        /// <returns>The enable cameras.</returns>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        /// <param name="layer">Layer.</param>
        private IEnumerator DelayedEnableCamerasWithLayer(bool enable, string layer)
        {
            while (this._instancedCameras == null || this._instancedCameras.Count <= 0)
            {
                yield return new WaitForEndOfFrame();
            }
            Debug.Log(">>>>>>>>>>>>>>>>>> ENABLE CAMERAS WITH LAYER: " + layer + " = " + enable);
            foreach (GameObject cam in this._instancedCameras)
            {
                // A null or empty layer name matches no camera. Every instanced camera must carry
                // a Camera component for the mask check.
                if (layer.IsNotNull() && !layer.Equals("") && LayerMaskExtensions.IsLayerInLayerMask(cam.gameObject.GetComponent<Camera>().cullingMask, LayerMask.NameToLayer(layer)))
                {
                    cam.SetActive(enable);
                }
            }
        }

        /// <summary>
        /// Destroies the log camera.
        /// </summary>
        private void DestroyLogicCamera()
        {
            this.audioListenerHasBeenAdded = false;
            // Unsubscribed first, so a configuration event cannot reconfigure cameras that are
            // being destroyed.
            environmentService.OnEnvConfiguration -= OnEnvironmentConfiguration;

            for (int i = 0; i < this.InstancedCameras.Count; i++)
            {
                Destroy(this.InstancedCameras[i]);
            }

            this.InstancedCameras.Clear();
            this.InstancedCameras = null;

            this.cameraDictionary.Clear();
            this.cameraDictionary = null;

            // Iterates backwards because DestroyImmediate removes the child at once and shifts the
            // indices of the later ones. Destroy is deferred to the end of the frame, so the
            // children stay until then.
            for (int i = this.CamerasRoot.childCount - 1; i >= 0; i--)
            {
                if (Application.isEditor)
                {
                    DestroyImmediate(this.CamerasRoot.GetChild(i).gameObject);
                }
                else
                {
                    Destroy(this.CamerasRoot.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// Delays the instance cameras.
        /// </summary>
        /// <returns>The instance cameras.</returns>
        /// <param name="setting">Setting.</param>
        /// <param name="changeRenderModeCompleteAction">Change render mode complete action.</param>
        private IEnumerator DelayedInstanceCameras(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction)
        {
            // Destroy is deferred, so the old layer objects are waited out before new ones are
            // created. Otherwise child indices would mix old and new layers.
            while (this.CamerasRoot.childCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            // Waits four more frames before rebuilding.
            for (int i = 0; i < 4; i++)
            {
                yield return null;
            }

            // Create new cameras
            this.InstanceCameras(setting);
            this.ConfigureCameras(setting);
            if (changeRenderModeCompleteAction != null)
            {
                changeRenderModeCompleteAction(this);
            }

            // Cleared only after the rebuild and the callback, so ChangeRenderMode ignores
            // requests until then.
            this.isCreatingCameras = false;
        }


        /// <summary>
        /// Delays the fade out.
        /// </summary>
        /// <returns>Delayed fade out.</returns>
        private IEnumerator DelayedFadeOut()
        {
            yield return new WaitForSeconds(2);
        }

        /// <summary>
        /// Instances the cameras and configure they.
        /// </summary>
        /// <param name="setting">The target setting.</param>
        private void InstanceCameras(LogicCameraSetting setting)
        {
            if (setting.IncludeAudioSource &&
                !this.audioListenerHasBeenAdded)
            {
                this.audioListenerHasBeenAdded = false;
            }

            // Add throws on a duplicate key, so this can run only once while the dictionary holds
            // these entries.
            this.cameraDictionary.Add(LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT, new List<Camera>());
            this.cameraDictionary.Add(LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL, new List<Camera>());
            this._setting = setting;

            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                LogicCameraLayer layer = setting.CameraLayersWithNumber[i].layer;
                int numberOfCameras = setting.CameraLayersWithNumber[i].numberOfCameras;
                this.CreateLayer(null, layer, numberOfCameras, setting.IncludeAudioSource, setting.AudioSourcePosition, setting.PositionsToUse);
            }
        }

        /// <summary>
        /// Creates a layer.
        /// </summary>
        /// <param name="parentLayer">The parent layer.</param>
        /// <param name="cameraLayer">The current layer.</param>
        /// <param name="numberOfCameras">The number of cameras.</param>
        /// <param name="includeAudioSource">if set to <c>true</c> include audio source.</param>
        /// <param name="audioPosition">The audio position.</param>
        /// <param name="positionsToUse">The positions to use.</param>
        private void CreateLayer(LogicCameraLayer parentLayer, LogicCameraLayer cameraLayer, int numberOfCameras, bool includeAudioSource, ScreenConfiguration.ScreenPosition audioPosition, List<ScreenConfiguration.ScreenPosition> positionsToUse)
        {
            // Layer objects are appended under CamerasRoot in setting order. Both ConfigureCameras
            // overloads index children by that order.
            GameObject layer = new GameObject(string.Format("Layer_{0}", cameraLayer.Id));
            layer.transform.SetParent(this.CamerasRoot, false);
            layer.transform.ResetLocalTransform();

            for (int i = 0; i < numberOfCameras; i++)
            {
                GameObject cam = this.CreateCameraForLayer(cameraLayer.LayerType, string.Format("Camera_{0}", i), layer.transform);
                this.InstancedCameras.Add(cam);

                // Set active only to enabled cameras
                cam.SetActive(true);

                Camera unityCameraComponent = ConfigureUnityCameraSetting(cameraLayer, cam);

                if (cameraLayer.FlareLayer)
                {
                    cam.AddComponent<FlareLayer>();
                }

                this.EnabledSMAA(cameraLayer, cam);
                // Because & binds tighter than &&, positionsToUse[i] is read only when no listener
                // exists yet and audio is wanted. It then throws if the layer has more cameras
                // than positions. The flag is shared by all layers, so the whole rig gets at most
                // one listener pair, on the first camera at the audio position.
                if (!this.audioListenerHasBeenAdded & includeAudioSource && positionsToUse[i] == audioPosition)
                {
                    this.audioListenerHasBeenAdded = true;
                    AkAudioListener akAudioListener = cam.AddComponent<AkAudioListener>();
                    AudioListener audioListener = cam.AddComponent<AudioListener>();
                }

                // With fewer positions than cameras, the extra cameras fall back to the first
                // position. With positions Left and Center and three cameras, the third uses Left.
                this.ConfigureEnviroSkyCameras(cam, cameraLayer.LayerType, i >= positionsToUse.Count ? positionsToUse.First() : positionsToUse[i]);
                this.cameraDictionary[cameraLayer.LayerType].Add(unityCameraComponent);
            }
        }

        /// <summary>
        /// Configures the enviro sky cameras.
        /// </summary>
        /// <param name="cam">The camera to add the component.</param>
        /// <param name="cameraLayer">Camera layer.</param>
        /// <param name="positionsToUse">The positions to use.</param>
        private void ConfigureEnviroSkyCameras(GameObject cam, LOGIC_CAMERA_LAYER_TYPE cameraLayer, ScreenConfiguration.ScreenPosition positionsToUse)
        {
            if (!cameraLayer.Equals(LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT))
            {
                return;
            }

            // Center and Eyes positions get the tag Enviro treats as its main camera. Every other
            // position gets an additional-camera component instead. The tag has to exist in the
            // project's tag list.
            if ((positionsToUse == ScreenConfiguration.ScreenPosition.Center) || (positionsToUse == ScreenConfiguration.ScreenPosition.Eyes))
            {
                cam.tag = "MainCameraEnviro";
            }
            else
            {
                cam.AddComponent<EnviroAdditionalCamera>();
            }
        }

        /// <summary>
        /// Configures each unity camera component setting.
        /// </summary>
        /// <param name="cameraLayer">The current layer.</param>
        /// <param name="c">The camera game object component.</param>
        /// <returns>The unity camera component.</returns>
        private Camera ConfigureUnityCameraSetting(LogicCameraLayer cameraLayer, GameObject c)
        {
            Camera cameraComponent = c.GetComponent<Camera>();
            cameraComponent.cullingMask = cameraLayer.LayersToRender;
            // Read on every call, so reconfiguring after an environment change picks up the
            // current visibility. Unity reads one distance per layer, and zero means the far clip
            // plane.
            cameraComponent.layerCullDistances = this.environmentService.IsLowVisibility() ?
                cameraLayer.LowVisibilityCullDistances.cullDistances
                : cameraLayer.CullDistances.cullDistances;
            cameraComponent.nearClipPlane = cameraLayer.Near;
            cameraComponent.farClipPlane = this.environmentService.IsLowVisibility() ? cameraLayer.LowVisibilityFar : cameraLayer.Far;
            cameraComponent.clearFlags = cameraLayer.ClearFlags;
            // Occlusion culling is always on, whatever the layer setting says.
            cameraComponent.useOcclusionCulling = true;
            cameraComponent.renderingPath = cameraLayer.RenderingPath;
            if (cameraComponent.clearFlags == CameraClearFlags.SolidColor)
            {
                // Solid colour clears always use opaque black.
                cameraComponent.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            }
            return cameraComponent;
        }

        /// <summary>
        /// Creates a camera for the specific layer type.
        /// </summary>
        /// <param name="layerType">The type of the layer.</param>
        /// <param name="cameraName">The name of the camera.</param>
        /// <param name="parentTransform">The camera parent.</param>
        /// <returns>The camera created.</returns>
        private GameObject CreateCameraForLayer(LOGIC_CAMERA_LAYER_TYPE layerType, string cameraName, Transform parentTransform)
        {
            GameObject cam = null;
            GameObject camToInstantiate = null;
            // Only environment and global types have templates. Any other type leaves
            // camToInstantiate null, and Instantiate then throws.
            switch (layerType)
            {
                case LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT:
                    camToInstantiate = this._environmentCameraTemplate;
                    break;
                case LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL:
                    camToInstantiate = this._globalCameraTemplate;
                    break;
            }
            cam = GameObject.Instantiate(camToInstantiate, parentTransform, false);

            if (cam != null)
            {
                cam.name = cameraName;
            }

            return cam;
        }

        /// <summary>
        /// Configures the logic cameras.
        /// </summary>
        /// <param name="setting">The logic camera setting.</param>
        private void ConfigureCameras(LogicCameraSetting setting)
        {
            // Per-vehicle camera data, when available, replaces the computed layout entirely.
            if (this.vehicleService.IsServiceReady && vehicleService.StaticInfo.CameraData.IsNotNull())
            {
                this.ConfigureCameras(setting, vehicleService.StaticInfo.CameraData);
                return;
            }

            Rect globalViewportRect = new Rect(0, 0, 1f, 1f);
            int numberOfCameras = setting.NumberOfCameras;
            float whole_width = this.globalCameraService.FullWidth(setting.PositionsToUse) * globalViewportRect.width;
            float whole_height = this.globalCameraService.FullHeight(setting.PositionsToUse);
            float aspect_ratio = (whole_width / whole_height);

            float local_fieldOfView = setting.FieldOfView / ((float)numberOfCameras);
            float radians = Mathf.Deg2Rad * local_fieldOfView;
            // With a FieldOfView of 180 over three cameras on a FullWidth of 5760 and a FullHeight
            // of 1080, each camera covers 60 degrees and dist is 960 / tan(30°), about 1663.
            float dist = Mathf.Abs((this.globalCameraService.FullWidth(setting.PositionsToUse) * globalViewportRect.width) / ((float)numberOfCameras) / 2 / Mathf.Tan(radians / 2));
            // Converts the per-camera horizontal slice into the vertical angle Unity's fieldOfView
            // expects. In the same example 2 * atan(540 / 1663) is about 36 degrees, the vertical
            // view of a 60 degree horizontal view on a 16:9 screen.
            float local_angle = 2 * Mathf.Atan(this.globalCameraService.FullHeight(setting.PositionsToUse) / 2 / dist);
            float global_angle = local_angle * 180 / Mathf.PI;
            // Only an external setting with exactly three cameras uses fixed 62 degree steps and
            // the per-camera field of view instead of the computed vertical angle.
            bool IMOVE = setting.CameraType == LOGIC_CAMERAS.EXTERNAL && setting.NumberOfCameras == 3;
            float offsetIMOVE = IMOVE ? 62.0f : 0.0f;
            // The yaw starts at -62 and grows by offsetIMOVE after each camera, giving -62, 0 and
            // 62 for three cameras.
            float offsetIMOVE_ROT = IMOVE ? -62.0f : 0.0f;
            float dX = globalViewportRect.width / ((float)numberOfCameras);

            // The per-camera aspect is the whole aspect split evenly. For 5760 by 1080 over three
            // cameras it is 5.33 / 3, about 1.78.
            float w = aspect_ratio / ((float)numberOfCameras);

            Dictionary<int, int> childDictionary = this.BuildLayerChildToSettingDictionary(setting);

            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                // Child i of CamerasRoot is taken to be layer i of the setting. This holds only
                // while CreateLayer adds one child per layer in setting order and nothing else is
                // parented under CamerasRoot.
                Camera[] cameras = CamerasRoot.GetChild(i).gameObject.GetComponentsInChildren<Camera>();
                // A layer created with zero cameras has no Camera components and is left
                // untouched.
                if (cameras.Length == 0)
                {
                    continue;
                }

                // Starts half a slice left of the left edge so that the increment at the top of
                // the loop centres each camera on its slice. For 180 degrees over three cameras
                // the yaws are -60, 0 and 60.
                float horizontal_angle = -setting.FieldOfView / 2f - local_fieldOfView / 2f;
                float x = globalViewportRect.x;

                // The dictionary maps child index to setting index one to one.
                LogicCameraSetting.CameraLayerNumberCameras camLayer = setting.CameraLayersWithNumber[childDictionary[i]];
                int forestCameraCount = 0;
                for (int j = 0; j < cameras.Length; j++)
                {
                    // Counts the Forest cameras seen so far, so the first one can be told apart
                    // from the rest when the rotation is set below.
                    if(camLayer.layer.Id == "Forest")
                    {
                        forestCameraCount += 1;
                    }

                    horizontal_angle += local_fieldOfView;
                    Camera cam = cameras[j];

                    // A single distance entry is shared by every camera. Otherwise the list needs
                    // at least as many entries as the layer has cameras. An empty list throws.
                    this.AddCulling(cam, setting.DistancesToUse.Count > 1 ? setting.DistancesToUse[j] : setting.DistancesToUse[0]);

                    if(camLayer.layer.Id == "Forest")
                    {
                        // Forest cameras use a near 180 degree view, whatever the computed angles
                        // are.
                        cam.fieldOfView = 179.0f;
                    }
                    else
                    {
                        cam.fieldOfView = IMOVE ? local_fieldOfView : global_angle;
                    }

                    // Depth follows layer order, starting at 1, so later layers in the setting
                    // draw over earlier ones.
                    cam.depth = i + 1;
                    cam.aspect = w;
                    this.globalCameraService.SetDisplay(cam, GetPosition(setting, camLayer, j));
                    this.globalCameraService.SetViewportRect(cam, GetPosition(setting, camLayer, j), false);

                    if (!string.IsNullOrEmpty(camLayer.tag))
                    {
                        cam.tag = camLayer.tag;
                    }

                    // Sets the correct rotation, so the cameras are looking at their specific viewports.
                    if(camLayer.layer.Id == "Forest")
                    {
                        // Only the second camera needs to be rotated 180ª on Y axes
                        cam.transform.localRotation = (forestCameraCount == 1 ? Quaternion.identity : Quaternion.Euler(0, 180, 0));
                    }
                    else
                    {
                        cam.transform.localRotation = Quaternion.Euler(new Vector3(0, IMOVE ? offsetIMOVE_ROT : horizontal_angle, 0));
                    }
                    x = x + dX;
                    offsetIMOVE_ROT += offsetIMOVE;
                }
            }
        }

        /// <summary>
        /// Gets the position to use from an specific layer and configuration.
        /// </summary>
        /// <param name="setting">The configuration</param>
        /// <param name="layerConfig">The configuration for an specific layer</param>
        /// <param name="cameraIndex">The index of the camera</param>
        private static ScreenConfiguration.ScreenPosition GetPosition(LogicCameraSetting setting, LogicCameraSetting.CameraLayerNumberCameras layerConfig, int cameraIndex)
        {
            // A layer's own override list takes precedence over the setting-wide positions. In
            // both lists an index past the end falls back to the first entry. An empty
            // PositionsToUse throws from First().
            if (layerConfig.positionsToOverride.Any())
            {
                if (layerConfig.positionsToOverride.Count > cameraIndex)
                {
                    return layerConfig.positionsToOverride[cameraIndex];
                }

                return layerConfig.positionsToOverride.First();
            }

            if (setting.PositionsToUse.Count > cameraIndex)
            {
                return setting.PositionsToUse[cameraIndex];
            }

            return setting.PositionsToUse.First();
        }

        /// <summary>
        /// Gets or creates a <see cref="CullingCamera"/>
        /// </summary>
        /// <param name="camera">The target camera.</param>
        /// <param name="distanceToUse">The culling distance to use.</param>
        private void AddCulling(Camera camera, CullingDistance distanceToUse)
        {
            // Reuses an existing component, so reconfiguring does not stack CullingCamera
            // components.
            var cullCam = camera.gameObject.GetOrAddComponent<CullingCamera>();
            cullCam.cullingDistanceScriptable = distanceToUse;
            cullCam.overrideMode = CullingCamera.OverrideDistance.Scriptable;
        }

        /// <summary>
        /// Configures the logic cameras.
        /// </summary>
        /// <param name="setting">The logic camera setting.</param>
        /// <param name="cameraData">The vehicle camera data to configure</param>
        private void ConfigureCameras(LogicCameraSetting setting, CameraVehicleData cameraData)
        {
            Dictionary<int, int> childDictionary = this.BuildLayerChildToSettingDictionary(setting);
            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                Camera[] cameras = CamerasRoot.GetChild(i).gameObject.GetComponentsInChildren<Camera>();
                LogicCameraSetting.CameraLayerNumberCameras camLayer = setting.CameraLayersWithNumber[childDictionary[i]];
                for (int j = 0; j < cameras.Length; j++)
                {
                    Camera cam = cameras[j];
                    this.AddCulling(cam, setting.DistancesToUse.Count > 1 ? setting.DistancesToUse[j] : setting.DistancesToUse[0]);
                    // Data is looked up by camera index within the layer, so every layer reuses
                    // the same per-index entries.
                    CameraData cameraConfig = cameraData.GetData(j);
                    cam.fieldOfView = cameraConfig.fieldOfView;
                    cam.depth = i + 1;
                    cam.transform.localPosition = cameraConfig.position;
                    cam.transform.localRotation = Quaternion.Euler(cameraConfig.orientation);

                    this.globalCameraService.SetDisplay(cam, GetPosition(setting, camLayer, j));
                    this.globalCameraService.SetViewportRect(cam, GetPosition(setting, camLayer, j), false);

                    if (!string.IsNullOrEmpty(camLayer.tag))
                    {
                        cam.tag = camLayer.tag;
                    }
                }
            }
        }

        /// <summary>
        /// Destroies the camera.
        /// </summary>
        private void OnDestroy()
        {
            this.DestroyLogicCamera();
        }

        /// <summary>
        /// Enables the sm aa.
        /// </summary>
        /// <param name="cameraLayer">The current layer.</param>
        /// <param name="c">The camera game object component.</param>
        private void EnabledSMAA(LogicCameraLayer cameraLayer, GameObject c)
        {
            // Add physical component for camera if not exits
            SMAA itSSAA = c.GetComponent<SMAA>();
            // A SMAA component already on the template is reused rather than duplicated.
            if (itSSAA.IsNull())
            {
                itSSAA = c.AddComponent<SMAA>();
            }

            if (itSSAA.IsNotNull())
            {
                itSSAA.enabled = cameraLayer.SMAA;
            }
        }

        /// <summary>
        /// Configures the logic cameras when it change the environment
        /// service.onEnvConfiguration
        /// </summary>
        /// <param name="environmentConfiguration">Environment configuration.</param>
        private void OnEnvironmentConfiguration(global::TellaDor.Services.EnvironmentService.IEnvironmentConfiguration environmentConfiguration)
        {
            // Reapplies the current setting, so the cull distances and far plane follow the new
            // visibility.
            this.ConfigureNewCameraSettings(this._setting);
        }

        /// <summary>
        /// Build a dictionary between childIndex and layerIndex
        /// </summary>
        /// <returns></returns>
        /// <param name="setting">The setting to link layers</param>
        private Dictionary<int, int> BuildLayerChildToSettingDictionary(LogicCameraSetting setting)
        {
            Dictionary<int, int> dicLayerSetting = new Dictionary<int, int>();
            var childIndex = -1;
            for (int j = 0; j < setting.CameraLayersWithNumber.Count; j++)
            {
                var layerConfig = setting.CameraLayersWithNumber[j];
                // Maps each child index to the same setting index. Three layers give 0 to 0, 1 to
                // 1 and 2 to 2.
                dicLayerSetting.Add(++childIndex, j);
            }

            return dicLayerSetting;
        }


        /// <summary>
        /// Applies the breathalyzer level.
        /// </summary>
        /// <param name="level"> breathalyzer level to be applyed </param>
        public void ApplyBreathalyerLevel(BreathalyzerLevel level)
        {
            // Only environment cameras get these effects. Cameras without UserBehavior, for
            // example after RemoveUserBehavior, are skipped.
            foreach (var cam in this.EnvironmentCameras)
            {
                if (cam.GetComponent<UserBehavior>().IsNotNull())
                {
                    cam.GetComponent<UserBehavior>().ApplyBreathalyerLevel(level);
                }
            }
        }

        /// <summary>
        /// Applies the tiredness level.
        /// </summary>
        /// <param name="level"> te tiredness level to be applyed </param>
        public void ApplyTirednessLevel(TirednessLevel level)
        {
            foreach (var cam in this.EnvironmentCameras)
            {
                if (cam.GetComponent<UserBehavior>().IsNotNull())
                {
                    cam.GetComponent<UserBehavior>().ApplyTirednessLevel(level, true);
                }
            }
        }
        /// <summary>
        /// Initializes the user behavior effects 
        /// </summary>
        private void InitUserBehaviorEffects()
        {
            foreach (var cam in this.EnvironmentCameras)
            {
                if (cam.GetComponent<UserBehavior>().IsNotNull())
                {
                    // Enabled before Init, so the component is active when it initialises.
                    cam.GetComponent<UserBehavior>().enabled = true;
                    cam.GetComponent<UserBehavior>().Init(this.contextService, true);
                }
            }

        }
        
        /// <summary>
        /// Returns a string that represents this instance
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("LogicCamera [{0}]", name);
        }

        /// <summary>
        /// Remove the user behavior component for track cameras
        /// </summary>
        private void RemoveUserBehavior()
        {
            foreach (var cam in this.EnvironmentCameras)
            {
                if (cam.GetComponent<UserBehavior>().IsNotNull())
                {
                    // Disabled first because Destroy takes effect only at the end of the frame, so
                    // the effect stops at once.
                    cam.GetComponent<UserBehavior>().enabled = false;
                    Destroy(cam.GetComponent<UserBehavior>());
                }
            }
        }


        /// <summary>
        /// Applies the next breathalyzer level.
        /// it's inteded for class test with next and previous button.
        /// </summary>
        /// <param name="nextLevel"> a breath level to be applyed </param>
        public void ApplyNextBreathalyerLevel(bool nextLevel)
        {
            foreach (var cam in this.EnvironmentCameras)
            {
                if (cam.GetComponent<UserBehavior>().IsNotNull())
                {
                    cam.GetComponent<UserBehavior>().ApplyNextBreathalyerLevel(nextLevel);
                }
            }
        }

        /// <summary>
        /// Applies the next tiredness level.
        /// it's inteded for class test with next and previous button.
        /// </summary>
        /// <param name="nextLevel"> a tiredness level to be applyed </param>
        public void ApplyNextTirednessLevel(bool nextLevel)
        {
            foreach (var cam in this.EnvironmentCameras)
            {
                if (cam.GetComponent<UserBehavior>().IsNotNull())
                {
                    cam.GetComponent<UserBehavior>().ApplyNextTirednessLevel(nextLevel);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this behaviour updates are enabled.
        /// </summary>
        public bool EnableBehaviourUpdates
        {
            get
            {
                return this._FSM.FsmVariables.GetFsmBool(ENABLE_BEHAVIOURS).Value;
            }

            set
            {
                this._FSM.FsmVariables.GetFsmBool(ENABLE_BEHAVIOURS).Value = value;
            }
        }

        /// <summary>
        /// Must match the bool variable name defined in the FSM.
        /// </summary>
        private const string ENABLE_BEHAVIOURS = "EnableBehaviours";

        /// <summary>
        /// Enables the VR HUD camera.
        /// </summary>
        /// <param name="IsVR"> Controls the vr hud cameras. </param>
        private void EnableVRHudCameras(bool IsVR)
        {
            if (this._VRHudCameraForBothEyes != null)
            {
                // Only the Camera component is toggled. The HUD GameObject and its children stay
                // active.
                this._VRHudCameraForBothEyes.enabled = IsVR;
            }
        }

        /// <summary>
        /// Gets the VR HUD pivot.
        /// </summary>
        public Transform HudPivot
        {
            get
            {
                if(this._VRHudCameraForBothEyes != null)
                {
                    // The HUD pivot is taken to be the first child of the HUD camera. A HUD camera
                    // without children throws here.
                    return this._VRHudCameraForBothEyes.transform.GetChild(0);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// VR HUD camera.
        /// </summary>
        [SerializeField]
        public Camera VRHudCamera
        {
            get
            {
                return this._VRHudCameraForBothEyes;
            }
        }
    }
}
