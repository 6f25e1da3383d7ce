using System.Collections.Generic;
using System.Linq;
using Perception;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// The camera service of the instructor's station: the camera of the instructor's panel (PI, the service's main
    /// logic camera) and the camera of the second monitor (PO), each shown from the instructor's own (local) pivots or
    /// the trainee's (remote) ones that the simulator shares, on the driving or the next external pivot, or as a free
    /// camera; with the view cloned, what is asked for one is shown on both.
    /// </summary>
    public class AWSPIPOCameraService : AWSCameraService, IAWSPIPOCameraService
    {
        private const string logTag = "AWSPIPOCameraService";

        private LogicCamera poCamera;
        private bool cloneView;

        public Transform PICamera
        {
            get { return MainCamera; }
        }

        public ILogicCamera PILogicCamera
        {
            get { return MainLogicCamera; }
        }

        public Transform POCamera
        {
            get { return poCamera == null ? null : poCamera.transform; }
        }

        public ILogicCamera POLogicCamera
        {
            get { return poCamera; }
        }

        public event CloneViewChanged OnCloneViewChanged;

        public bool CloneView
        {
            get { return cloneView; }
            set
            {
                if (cloneView == value)
                {
                    return;
                }

                cloneView = value;
                if (OnCloneViewChanged != null)
                {
                    OnCloneViewChanged(cloneView);
                }
            }
        }

        /// <summary>
        /// The PI camera as the camera service makes its main one, then the PO camera (the scenery's PO setting, or the
        /// external one) on the same driving pivot; the shadow tunnels follow the PI camera as the instructor's.
        /// </summary>
        public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            base.InitializeInScene(exerciseConfiguration);
            if (!IsServiceReady)
            {
                return;
            }

            LogicCameraSetting poSetting = cameraSceneryData.POCameraSetting != null ? cameraSceneryData.POCameraSetting : settingsByType[LOGIC_CAMERAS.EXTERNAL];
            poCamera = (LogicCamera)_cameraSystem.CreateCamera(poSetting, new CamParams(_configuration, exerciseConfiguration));
            Apply(poCamera, FirstPivot(PIVOT_TYPE.DRIVING), PIVOT_TYPE.DRIVING);

            foreach (var shadowTunnelTrigger in FindObjectsOfType<ShadowTunnelTrigger>())
            {
                shadowTunnelTrigger.InitializeInScene(this, _vehicleService, _environmentService);
            }

            if (_vehicleService.RemoteMotorVehicle != null)
            {
                ReceiveRemoteCameras();
            }
            else
            {
                _vehicleService.OnRemoteVehicle += ReceiveRemoteCameras;
            }
        }

        /// <summary>
        /// The trainee's camera pivots: the simulator announced them (VEHICLE_CAMERA_PIVOTS) before this station
        /// joined, and this station's own announcement names no object the simulator knows (a client spawns none), so
        /// once the trainee's vehicle has arrived the simulator's networked objects that hold pivots are taken as
        /// announced.
        /// </summary>
        private void ReceiveRemoteCameras()
        {
            _vehicleService.OnRemoteVehicle -= ReceiveRemoteCameras;
            foreach (var identity in ClientScene.objects.Values.Where(i => i != null && !i.hasAuthority && i.GetComponentInChildren<Pivot>() != null).ToList())
            {
                ReceiveCameraPivots(new NetIdentityNetMessage(identity.netId));
            }
        }

        public override void FinalizeInScene()
        {
            if (poCamera != null)
            {
                Destroy(poCamera.gameObject);
            }

            poCamera = null;
            _vehicleService.OnRemoteVehicle -= ReceiveRemoteCameras;
            base.FinalizeInScene();
        }

        public void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            Next(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.EXTERNAL, applyOnCamera);
        }

        public void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            Next(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.EXTERNAL, applyOnCamera);
        }

        public void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            First(PIVOT_SOURCE.REMOTE, applyOnCamera);
        }

        public void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            First(PIVOT_SOURCE.LOCAL, applyOnCamera);
        }

        /// <summary>
        /// The camera leaves its pivot and flies free around the target (the trainee's vehicle when there is one).
        /// </summary>
        public void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target)
        {
            foreach (var camera in Cameras(applyOnCamera))
            {
                camera.transform.SetParent(null, true);
                ChangeBehaviour(camera, CAMERA_BEHAVIOUR.FREE, target, null);
                _cameraSystem.ChangeRenderMode(camera, settingsByType[LOGIC_CAMERAS.EXTERNAL]);
            }
        }

        private void Next(PIVOT_SOURCE source, PIVOT_TYPE type, APPLY_ON_CAMERA applyOnCamera)
        {
            if (_pivotHandler.GetPivotsByType(source, type) == null)
            {
                logger.LogWarning(logTag, string.Format("There isn't {0} pivot with type [{1}]", source, type));
                return;
            }

            List<Pivot> pivots;
            _pivotHandler.NextPivot(source, type, applyOnCamera, out pivots);
            Apply(applyOnCamera, pivots, type);
        }

        private void First(PIVOT_SOURCE source, APPLY_ON_CAMERA applyOnCamera)
        {
            Pivot pivot = _pivotHandler.FirstPivot(source, PIVOT_TYPE.DRIVING);
            if (pivot == null)
            {
                logger.LogWarning(logTag, string.Format("There isn't {0} driving pivot", source));
                return;
            }

            Apply(applyOnCamera, new List<Pivot> { pivot, pivot }, PIVOT_TYPE.DRIVING);
        }

        private void Apply(APPLY_ON_CAMERA applyOnCamera, List<Pivot> pivots, PIVOT_TYPE type)
        {
            if (applyOnCamera != APPLY_ON_CAMERA.PO_CAMERA)
            {
                Apply(mainCamera, pivots[0], type);
            }

            if (applyOnCamera != APPLY_ON_CAMERA.PI_CAMERA)
            {
                Apply(poCamera, pivots[1], type);
            }
        }

        /// <summary>
        /// Hangs the camera from the pivot with the pivot's behaviour for that type (its override, or the driving or
        /// external default) and that type's render mode.
        /// </summary>
        private void Apply(LogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
            var overrideBehaviour = pivot.GetComponent<OverrideBehaviour>();
            CAMERA_BEHAVIOUR behaviour = overrideBehaviour != null
                ? overrideBehaviour.GetOverrideBehaviourType(type).OverrideCameraBehaviour
                : type == PIVOT_TYPE.DRIVING ? CAMERA_BEHAVIOUR.SIM_DRIVER : CAMERA_BEHAVIOUR.PARENT;
            ChangeBehaviour(camera, behaviour, pivot.transform.root.gameObject, pivot);
            ChangePivot(camera, pivot, type);
            _cameraSystem.ChangeRenderMode(camera, settingsByType[type == PIVOT_TYPE.DRIVING ? LOGIC_CAMERAS.MAIN : LOGIC_CAMERAS.EXTERNAL]);
        }

        private IEnumerable<LogicCamera> Cameras(APPLY_ON_CAMERA applyOnCamera)
        {
            if (applyOnCamera != APPLY_ON_CAMERA.PO_CAMERA)
            {
                yield return mainCamera;
            }

            if (applyOnCamera != APPLY_ON_CAMERA.PI_CAMERA)
            {
                yield return poCamera;
            }
        }
    }
}
