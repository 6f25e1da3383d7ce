/*
 * Camera service for the training manager editor. InitializeInScene builds the main logic camera
 * through the injected factory from _cameraSetting and the configuration. It then caches the
 * PlayMakerFSM, FlyCamera, OrthoCamera and Camera components from that camera, marks itself ready
 * and raises OnServiceReady. Start sends "Start" to the cached FSM, so it must come after
 * InitializeInScene. Most of the AWS camera members do nothing here or return null. The
 * editor-specific members store a camera mode, flip culling layers and move the camera.
 */
namespace TellaDor.Services
{
    using System;
    using TellaDor.Configuration;
    using TellaDor.Services.AWSCamera;
    using TellaDor.SimulatorModes;
    using TellaDor.Utils;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Service for AWS Cameras
    /// </summary>
    public class TrainingManagerEditorCameraService : IAWSCameraService, ITmEditorCameraService, IDisposable
    {
        #region Inject

        [Inject]
        private IFactory<LogicCameraSetting, CamParams, ILogicCamera> logicCameraFactory;

        [Inject]
        private IConfiguration configuration;

        #endregion

        #region Properties

        public event CameraPivotChanged OnCameraPivotChanged;

        public event LogicCameraCreated OnCameraCreated;

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public string ServiceName => this.GetType().ToString();

        public bool IsServiceReady { get; private set; }

        /// <summary>
        /// Gets the camera transform object
        /// </summary>
        public Transform MainCamera => _mainCamera ? _mainCamera.transform : null;

        /// <summary>
        /// Gets the Scene Camera Object
        /// </summary>
        public ILogicCamera MainLogicCamera => _mainCamera;

        /// <summary>
        /// Gets the CurrentPivot
        /// </summary>
        public GameObject CurrentPivot { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the Camera cached by InitializeInScene, or null before that call.
        /// </summary>
        public Camera GetCamera()
        {
            return _cam;
        }

        /// <summary>
        /// Initializes the scene dependencies
        /// </summary>
        /// <param name="exerciseConfiguration">Exercise configuration instance</param>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // The cast throws InvalidCastException if the factory returns an ILogicCamera that is
            // not a SimpleLogicCamera.
            _mainCamera = (SimpleLogicCamera)this.logicCameraFactory.Create(this._cameraSetting, new CamParams(this.configuration, exerciseConfiguration));
            // All four components are read from the camera's own GameObject. Any that it lacks
            // stays null, and later calls that use it fail.
            _camFsm = _mainCamera.GetComponent<PlayMakerFSM>();
            _flyCamera = _mainCamera.gameObject.GetComponent<FlyCamera>();
            _orthoCamera = _mainCamera.gameObject.GetComponent<OrthoCamera>();
            _cam = _mainCamera.gameObject.GetComponent<Camera>();
            IsServiceReady = true;

            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void Start()
        {
            // _camFsm is null until InitializeInScene has run, so calling Start first throws
            // NullReferenceException.
            _camFsm.SendEvent("Start");
        }

        /// <summary>
        /// Finalizes the scene
        /// </summary>
        public void FinalizeInScene()
        {
        }

        /// <summary>
        /// Only clears the ready flag. The camera and its cached components are kept.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        public Pivot NextPivot(PIVOT_TYPE pType)
        {
            // This service has no pivots, so it returns null for every pivot type.
            return null;
        }

        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {
        }

        public void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot)
        {
        }

        public void EnableCameras(bool enable)
        {
        }

        public void EnableCamerasWithLayer(bool enable, string layer)
        {
        }

        public void Dispose()
        {
        }

        #endregion

        #region TM

        public void ChangeCameraMode(TmCameraModes cameraMode)
        {
            // Only stores the mode. Nothing else in the service changes here.
            this._cameraMode = cameraMode;
        }

        public void ToggleCameraLayer(string layer)
        {
            // Skips the toggle when no camera has been cached yet, which is the case before
            // InitializeInScene.
            if (_cam.IsNull())
            {
                return;
            }

            // XOR flips one bit of the mask. Layer index 8 gives 1 << 8 = 256, and calling twice
            // with the same name restores the mask. An unknown name gives -1, and because C# masks
            // the shift count, that flips bit 31.
            _cam.cullingMask = _cam.cullingMask ^ (1 << LayerMask.NameToLayer(layer));
        }

        public void UpdateCameraPosition(Vector3 vector3)
        {
            // Sets the world position of the camera's GameObject directly, with no smoothing. It
            // throws if InitializeInScene has not run.
            _mainCamera.transform.position = vector3;
        }

        public void OnBreathalyerLevel(BreathalyzerLevel level)
        {
        }

        public void OnTirednessLevel(TirednessLevel level)
        {
        }

        public void OnNextBreathalyerLevel(bool nextLevel)
        {
        }

        public void OnNextTirednessLevel(bool nextLevel)
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// The setting passed to the logic camera factory in InitializeInScene.
        /// </summary>
        private LogicCameraSetting _cameraSetting;

        /// <summary>
        /// Camera mode
        /// </summary>
        private TmCameraModes _cameraMode;

        /// <summary>
        /// FlyCamera
        /// </summary>
        private FlyCamera _flyCamera;

        /// <summary>
        /// OrthoCamera
        /// </summary>
        private OrthoCamera _orthoCamera;

        /// <summary>
        /// Camera object
        /// </summary>
        private Camera _cam;

        /// <summary>
        /// PlayMaker FSM
        /// </summary>
        private PlayMakerFSM _camFsm;

        /// <summary>
        /// Simple camera
        /// </summary>
        private SimpleLogicCamera _mainCamera;
        #endregion
    }
}
