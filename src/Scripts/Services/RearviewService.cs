/*
 * Sets up and drives the rearview mirror cameras of the main vehicle. InitializeInScene waits for
 * the vehicle to be ready, or runs at once in replay mode. It then attaches the rearview pivots,
 * applies the matching configuration set to each rearview registered through AddRearview, and
 * collects the mirror materials used for left/right switching. On each Tick while ready, the
 * NextRearview button cycles through the rearviews: it activates one camera and a popup and
 * disables the "Camera" input map. Axis input then moves that camera, and after the timeout
 * without input the popup closes and the map is re-enabled. Settings are applied only to rearviews
 * added before initialization completes.
 */
using Sirenix.OdinInspector;
using TellaDor.HUD;
using TellaDor.SimulatorModes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    public class RearviewService : AbstractService, IRearviewService
    {
        private IInputService inputService;
        private readonly string logTag = "RearviewService";
        private IGUIService _guiService;
        private ISimulatorModes simMode;
        private IVehicleService vehicleService;
        private IVehicleFactoryService vehicleFactoryService;
        private IInputMapService inputmapService;

        private GameObject _camera;
        /// <summary>
        /// Reset on each selection and on any axis input; the timeout is measured from this time.
        /// </summary>
        private float _popupStartTime;
        private bool _checkForTimeout;
        /// <summary>
        /// Descriptors found under the pivots, or under the scene root in replay mode; they are
        /// only counted against _rearviews.
        /// </summary>
        private RearviewDescriptor[] _initialRearviewsDescriptor;
        private RearviewDescriptor currentRearview;

        [Range(1.0f, 5.0f)]
        public float rearviewConfigurationPopupTimeout = 5.0f;

        private List<RearviewDescriptor> _rearviews = new List<RearviewDescriptor>();
        /// <summary>
        /// Starting at -1 makes the first button press select index 0.
        /// </summary>
        private int currentRearviewIndex = -1;
        private RearviewConfiguration _rearviewsConfigurations;
        /// <summary>
        /// Keyed by renderer name; a rearview's highlight is looked up under "Selection_" followed
        /// by the rearview's name.
        /// </summary>
        private Dictionary<string, SkinnedMeshRenderer> _selectionRearviewsDictionary = new Dictionary<string, SkinnedMeshRenderer>();
        private SkinnedMeshRenderer currentSeletionRearview;

        private List<SkinnedMeshRenderer> _rearviewsDescriptor = new List<SkinnedMeshRenderer>();
        /// <summary>
        /// Only materials whose shader name equals shaderUnlit are kept here, and these are the
        /// ones whose _State the switch methods change.
        /// </summary>
        private List<Material> _leftMaterialRearview = new List<Material>();
        private List<Material> _rightMaterialRearview = new List<Material>();
        private string shaderUnlit = "CustomShaders/DefaultUnlit";

        /// <summary>
        /// Matched as substrings of renderer names, and Left is tested first, so a name containing
        /// both counts as left.
        /// </summary>
        private const string leftCons = "Left";
        private const string rightCons = "Right";

        private List<Camera> rearviewCameras = new List<Camera>();

        private GameObject _rearviewPivots;

        public RearviewService(ServiceHelper serviceHelper,
            IInputService inputService,
            IGUIService guiService,
            ISimulatorModes simMode,
            IVehicleService vehicleService,
            IVehicleFactoryService vehicleFactoryService,
            IInputMapService inputmapService
            ) : base(serviceHelper)
        {
            this.inputService = inputService;
            this._guiService = guiService;
            this.simMode = simMode;
            this.vehicleService = vehicleService;
            this.vehicleFactoryService = vehicleFactoryService;
            this.inputmapService = inputmapService;
        }

        #region ISceneService

        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        public List<RearviewDescriptor> Rearviews
        {
            get => _rearviews;
            set => _rearviews = value;
        }
        public RearviewConfiguration RearviewsConfigurations
        {
            get => _rearviewsConfigurations;
            set => _rearviewsConfigurations = value;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                // If CheckInstance returns true, failure is reported with codes 19/1 and setup
                // stops.
                OnServiceFailed?.Invoke(this, 19, 1, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            // Replay mode has no vehicle-ready event to wait for, so setup runs immediately.
            if (simMode.IsReplayMode()) InitiatizeOnVehicleReady();
            else vehicleService.SubscribeVehicleReady(InitiatizeOnVehicleReady);
        }

        private void InitiatizeOnVehicleReady()
        {
            CreateRearviewPivots();
            LoadConfiguration();
            // Normal mode reads mirror renderers from the main vehicle and loads selection
            // highlights. Replay mode searches the scene instead and loads no highlights, so
            // cycling shows no highlight renderer there.
            if (!simMode.IsReplayMode())
            {
                LoadRearviewsObjects();
                LoadSelectionRearviews();
            }
            if (simMode.IsReplayMode()) LoadRearviewsObjectsReplay();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            _rearviewsConfigurations = null;
            _selectionRearviewsDictionary.Clear();
            _rearviewsDescriptor = null;
            _leftMaterialRearview.Clear();
            _rightMaterialRearview.Clear();
            rearviewCameras.Clear();

            if (_rearviewPivots != null)
            {
                // Destroy takes effect at the end of the frame, so detaching first removes the
                // pivots from the vehicle hierarchy at once.
                _rearviewPivots.transform.SetParent(null);
                RearviewDescriptor[] rearviews = _rearviewPivots.GetComponentsInChildren<RearviewDescriptor>();
                for(int i=0;i< rearviews.Length;i++)
                {
                    // Each mirror's render texture is released to free its GPU memory before the
                    // pivots are destroyed.
                    rearviews[i].targetRenderTexture.Release();
                    rearviews[i].targetRenderTexture = null;
                }
                UnityEngine.Object.Destroy(_rearviewPivots);
            }
            _rearviewPivots = null;
        }

        private void LoadSelectionRearviews()
        {
            foreach (SkinnedMeshRenderer selectionRearview in vehicleService.MainVehicle.GetComponentInVehicle<SelectionRearviewsDescriptor>().selectionRearviews)
            {
                // Only the first renderer with a given name is kept.
                if (!_selectionRearviewsDictionary.ContainsKey(selectionRearview.name))
                {
                    _selectionRearviewsDictionary.Add(selectionRearview.name, selectionRearview);
                }
            }
        }

        private void LoadRearviewsObjects()
        {
            _rearviewsDescriptor = vehicleService.MainVehicle.GetComponentInVehicle<SelectionRearviewsDescriptor>().rearviewsObjects;
            LoadRearviews();
        }

        private void LoadRearviewsObjectsReplay()
        {
            _rearviewsDescriptor = UnityEngine.Object.FindObjectOfType<SelectionRearviewsDescriptor>().rearviewsObjects;
            LoadRearviews();
        }

        private void LoadRearviews()
        {
            foreach (SkinnedMeshRenderer rearview in _rearviewsDescriptor)
            {
                // Example: a renderer named "Mirror_Left" adds its qualifying materials to the
                // left list.
                if (rearview.name.Contains(leftCons))
                {
                    foreach (Material material in rearview.sharedMaterials)
                    {
                        // Empty material slots are logged and skipped rather than added.
                        if (ObjectUtil.IsNull(material)) Debug.LogError("Hay materiales nulos en " + rearview.name);
                        else if (material.shader.name == shaderUnlit) _leftMaterialRearview.Add(material);
                    }
                }
                else if (rearview.name.Contains(rightCons))
                {
                    foreach (Material material in rearview.sharedMaterials)
                    {
                        if (ObjectUtil.IsNull(material)) Debug.LogError("Hay materiales nulos en " + rearview.name);
                        else if (material.shader.name == shaderUnlit) _rightMaterialRearview.Add(material);
                    }
                }
            }
        }

        private void CreateRearviewPivots()
        {
            if (simMode.IsReplayMode())
            {
                // Replay mode takes any RearviewDescriptor in the scene, climbs to its root and
                // collects every descriptor beneath it. No pivots are created, so FinalizeInScene
                // has nothing to destroy.
                _initialRearviewsDescriptor = GameObjectUtils.FindRootParent(UnityEngine.Object.FindObjectOfType<RearviewDescriptor>().gameObject).GetComponentsInChildren<RearviewDescriptor>();
            }
            else
            {
                // With a HandlebarDescriptor present, the pivots are parented to the handlebar
                // with reset local position and rotation, so they move with it; otherwise the
                // vehicle adds them as a child.
                _rearviewPivots = vehicleFactoryService.MotorVehicleFactory.InstantiateRearviewPivots();
                var handlebarComponent = vehicleService.MainVehicle.Model3D.GetComponent<HandlebarDescriptor>();
                if (handlebarComponent == null) vehicleService.MainVehicle.AddChild(_rearviewPivots.transform);
                else TransformUtils.AddChildAndResetItsLocalPositionAndRotation(handlebarComponent.handlebar, _rearviewPivots.transform);

                _initialRearviewsDescriptor = _rearviewPivots.GetComponentsInChildren<RearviewDescriptor>();
            }
        }

        private void LoadConfiguration()
        {
            // The as cast yields null if the asset is missing or of another type.
            _rearviewsConfigurations = Resources.Load<ScriptableObject>("RearviewsConfigurations") as RearviewConfiguration;

            // Only a surplus of descriptors triggers the warning; fewer descriptors than
            // registered rearviews passes silently.
            if (_initialRearviewsDescriptor.Length > _rearviews.Count)
            {
                logger.LogWarning(logTag, "El numero de descriptores de retrovisores en el componenete Rearviews no se corresponde con los retrovisores añadidos a la lista");
            }
            // OrderBy is stable, and this sorted order sets both the cycling order and the order
            // of rearviewCameras.
            _rearviews = _rearviews.OrderBy(x => x.IdOrder).ToList();
            for (int i = 0; i < _rearviews.Count; i++)
            {
                SetConfigurationRearview(_rearviews[i]);
            }
        }

        public void Tick()
        {
            if (!IsServiceReady) return;

            if (inputService.GetButtonDown((int)InputActions.NextRearview))
            {
                OnNextCameraConf();
                // The map stays disabled until CheckToHidePopup re-enables it when the timeout
                // expires.
                inputmapService.SetMapEnabled("Camera", false);
            }

            // currentRearview is non-null only from a selection until the timeout clears it.
            if (currentRearview != null)
            {
                RearviewCameras currentCamera = currentRearview.RearviewCamera;
                float hAxis = 0f;
                float vAxis = 0f;

                vAxis = inputService.GetAxis((int)InputActions.MoveRvVertical);
                hAxis = inputService.GetAxis((int)InputActions.MoveRvHorizontal);

                currentCamera.SetInput(hAxis, vAxis);
                if (hAxis != 0 || vAxis != 0)
                    _popupStartTime = Time.time;
            }

            if (_checkForTimeout)
                CheckToHidePopup();
        }

        private void OnNextCameraConf()
        {
            if (_rearviews.Count == 0)
                return;

            // The index is incremented and then wrapped. Example with 3 rearviews: -1 becomes 0,
            // then 1, 2 and back to 0.
            currentRearviewIndex = ++currentRearviewIndex % _rearviews.Count;

            // The previous camera is deactivated and its highlight hidden before switching.
            if (ObjectUtil.IsNotNull(currentRearview)) currentRearview.RearviewCamera.DeActivate();
            if (ObjectUtil.IsNotNull(currentSeletionRearview)) currentSeletionRearview.gameObject.SetActive(false);


            currentRearview = _rearviews[currentRearviewIndex];

            if (ObjectUtil.IsNotNull(currentRearview))
            {
                _popupStartTime = Time.time;
                _checkForTimeout = true;
                currentRearview.RearviewCamera.Activate();
                // If no highlight matches, TryGetValue sets currentSeletionRearview to null.
                if (_selectionRearviewsDictionary.TryGetValue("Selection_" + currentRearview.name, out currentSeletionRearview))
                {
                    currentSeletionRearview.gameObject.SetActive(true);
                }
            }

            // A new popup is created on each press; autoClose is off, so it stays until
            // CheckToHidePopup closes the last popup.
            PopUpData popup = ScriptableObject.CreateInstance<PopUpData>();
            popup.message = currentRearview.DescriptionKey;
            popup.autoClose = false;
            popup.hideScreenOnShow = false;
            _guiService.ShowPopup(popup, "DefaultBlockSmallPopupPrefab", POPUP_CLOSE_MODE.LAST);

        }

        private void CheckToHidePopup()
        {
            // Example: with a 5-second timeout and the last input at t=10, the first Tick at or
            // after t=15 closes the popup.
            if (Time.time - _popupStartTime >= rearviewConfigurationPopupTimeout)
            {
                _guiService.CloseLastPopup();
                inputmapService.SetMapEnabled("Camera", true);
                currentRearview = null;
                _checkForTimeout = false;
                if (ObjectUtil.IsNotNull(currentSeletionRearview))
                {
                    currentSeletionRearview.gameObject.SetActive(false);
                    currentSeletionRearview = null;
                }
            }
        }

        public void Dispose()
        {
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        #endregion ISceneService

        /// <summary>
        /// Registration only appends; camera settings are applied later in LoadConfiguration.
        /// </summary>
        public void AddRearview(RearviewDescriptor rearviewDescriptor)
        {
            try
            {
                _rearviews.Add(rearviewDescriptor);
            }
            catch (Exception)
            {
                string error = "Add RearviewCamera to list failed";
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this, 29, 2, error);
                }
                logger.LogError(logTag, error);
            }
        }

        /// <summary>
        /// The camera is added to rearviewCameras before the set lookup, so it is listed even when
        /// no set matches. The lookup is linear and takes the first set with an equal id. With no
        /// match, confSet stays null, the assignments fail inside the try, and the catch reports
        /// codes 29/1 while the camera keeps its own settings.
        /// </summary>
        private void SetConfigurationRearview(RearviewDescriptor rearviewDescriptor)
        {
            var rearviewConfigurationid = rearviewDescriptor.IdConfig;
            var rearviewConfigurations = _rearviewsConfigurations.SetsRearviews;
            RearviewConfiguration.Sets confSet = null;
            Camera reaviewCamera = rearviewDescriptor.GetComponentInChildren<Camera>();
            rearviewCameras.Add(reaviewCamera);

            for (int j = 0; j < rearviewConfigurations.Count; j++)
            {
                if (rearviewConfigurationid == rearviewConfigurations[j].ConfigurationId)
                {
                    confSet = RearviewsConfigurations.SetsRearviews[j];
                    break;
                }
            }

            try
            {
                reaviewCamera.cullingMask = confSet.CullingMask;
                reaviewCamera.layerCullDistances = confSet.CullDistances.cullDistances;
                reaviewCamera.fieldOfView = confSet.Fov;
                reaviewCamera.nearClipPlane = confSet.Near;
                reaviewCamera.farClipPlane = confSet.Far;
                // Only rearviews flagged as culling rearviews get a CullingCamera component.
                if (rearviewDescriptor.IsCullingRearview) reaviewCamera.gameObject.AddComponent<Core.CullingSystem.CullingCamera>();
            }
            catch (Exception)
            {
                string error = "Set configuration RearviewCamera failed. Configuration is null";
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this, 29, 1, error);
                }
                logger.LogWarning(logTag, error);
            }
        }

        public RearviewConfiguration GetConfigurations()
        {
            return _rearviewsConfigurations;
        }

        public void SwitchLeftRearviews(bool state)
        {
            foreach (var leftMaterial in _leftMaterialRearview)
            {
                // The mapping is inverted: on writes 0 and off writes 1. The list holds shared
                // materials, so the change reaches every renderer using them.
                leftMaterial.SetFloat("_State", state ? 0 : 1);
            }
            if (ObjectUtil.IsNotNull(OnLeftSwitched))
                OnLeftSwitched(state);
        }

        public void SwitchRightRearviews(bool state)
        {
            foreach (var rightMaterial in _rightMaterialRearview)
            {
                rightMaterial.SetFloat("_State", state ? 0 : 1);
            }
            if (ObjectUtil.IsNotNull(OnRightSwitched))
                    OnRightSwitched(state);
        }

        public event Action<bool> OnRightSwitched;
        public event Action<bool> OnLeftSwitched;


        public List<Camera> GetRearviewCameras()
        {
            // The live list is returned, not a copy, and FinalizeInScene empties it.
            return rearviewCameras;
        }
    }
}
