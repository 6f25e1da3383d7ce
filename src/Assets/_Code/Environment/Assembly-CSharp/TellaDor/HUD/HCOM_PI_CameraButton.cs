/*
 * Camera-switching button on the instructor panel. Depending on its descriptor, it either toggles
 * view cloning on the camera service or switches a free, driving or external camera for the local
 * view, the remote view or both. It caches the remote vehicle's graphic object for the free
 * camera, waiting for the vehicle service and the remote vehicle when they are not ready at
 * injection. A clone button also keeps its Toggle in sync with the service's clone state.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_CameraButton : AbstractHComponent, IPointerClickHandler
    {
        private readonly string logTag = "HCOM_PI_CameraButton";

        private HDES_PI_CameraButton _cameraButtonDescriptor;
        private IAWSPIPOCameraService _poCameraService;
        private IVehicleService _vehicleService;
        /// <summary>
        /// Stays null until HandleOnRemoteVehicle runs; a free-camera click before then passes
        /// null.
        /// </summary>
        private GameObject remoteVehicle;

        public event System.Action<Selectable> OnClickPISelectable;

        /// <summary>
        /// Three paths: service ready with a vehicle caches it now, ready without one waits for
        /// OnRemoteVehicle, and not ready waits for OnServiceReady, which repeats this check.
        /// </summary>
        [Inject]
        private void ResolveDependencies(IAWSPIPOCameraService cameraService, IVehicleService vehicleService)
        {
            _poCameraService = cameraService;
            _vehicleService = vehicleService;

            if (_vehicleService.IsServiceReady)
            {
                if (_vehicleService.RemoteMotorVehicle != null)
                {
                    HandleOnRemoteVehicle();
                }
                else
                {
                    _vehicleService.OnRemoteVehicle += HandleOnRemoteVehicle;
                }
            }
            else
            {
                _vehicleService.OnServiceReady += HandleOnServiceReady;
            }
        }

        /// <summary>
        /// Mirrors clone changes made elsewhere onto this button's Toggle.
        /// </summary>
        private void HandleOnCloneViewChanged(bool cloneValue)
        {
            gameObject.GetComponent<Toggle>().isOn = cloneValue;
            logger.Log(logTag, string.Format("HandleOnCloneViewChanged Clone [{0}]", gameObject.GetComponent<Toggle>().isOn));
        }

        /// <summary>
        /// Only clone buttons listen for clone changes, and OnDestroy unsubscribes under the same
        /// descriptor check.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            _cameraButtonDescriptor = descriptor as HDES_PI_CameraButton;

            if (_cameraButtonDescriptor.IsCloneButton)
            {
                _poCameraService.OnCloneViewChanged += HandleOnCloneViewChanged;
            }
        }

        public override void ShowComponent(object screenData)
        {
        }

        private void HandleOnServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= HandleOnServiceReady;

            if (_vehicleService.RemoteMotorVehicle != null)
            {
                HandleOnRemoteVehicle();
            }
            else
            {
                _vehicleService.OnRemoteVehicle += HandleOnRemoteVehicle;
            }
        }

        /// <summary>
        /// Unsubscribes itself so the vehicle is cached once, then keeps the graphic vehicle's
        /// GameObject.
        /// </summary>
        private void HandleOnRemoteVehicle()
        {
            _vehicleService.OnRemoteVehicle -= HandleOnRemoteVehicle;
            remoteVehicle = _vehicleService.RemoteMotorVehicle.GraphicVehicle.gameObject;
        }

        /// <summary>
        /// Only left clicks act; other buttons are ignored entirely, including the
        /// OnClickPISelectable event.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                if (_cameraButtonDescriptor.IsCloneButton)
                {
                    logger.Log(logTag, string.Format("OnClick Clone [{0}]", gameObject.GetComponent<Toggle>().isOn));
                    // A clone button writes its Toggle state to the service rather than switching
                    // any camera.
                    _poCameraService.CloneView = gameObject.GetComponent<Toggle>().isOn;
                }
                else
                {
                    logger.Log(logTag, string.Format("OnClick [{0}] on [{1}]", _cameraButtonDescriptor.CameraButtonType, _cameraButtonDescriptor.ApplyOnCamera));

                    // Targeting only the PO camera cancels cloning first, so the rule below uses
                    // the descriptor's own target.
                    if (_cameraButtonDescriptor.ApplyOnCamera == APPLY_ON_CAMERA.PO_CAMERA)
                    {
                        _poCameraService.CloneView = false;
                    }
                    // While cloning is on, every switch applies to both cameras. For example, with
                    // CloneView true, a button set to the student camera still gets BOTH.
                    APPLY_ON_CAMERA applyRule = _poCameraService.CloneView ? APPLY_ON_CAMERA.BOTH : _cameraButtonDescriptor.ApplyOnCamera;

                    // ShowStudentCamera picks the remote (student) or local variant for driving
                    // and external cameras; the free camera ignores it.
                    switch (_cameraButtonDescriptor.CameraButtonType)
                    {
                        case CAMERA_TYPES.FREE_CAMERA:
                            _poCameraService.ActivateFreeCamera(applyRule, remoteVehicle);
                            break;
                        case CAMERA_TYPES.DRIVING_CAMERA:
                            {
                                if (_cameraButtonDescriptor.ShowStudentCamera)
                                {
                                    _poCameraService.ChangeToRemoteDrivingCamera(applyRule);
                                }
                                else
                                {
                                    _poCameraService.ChangeToLocalDrivingCamera(applyRule);
                                }
                                break;
                            }
                        case CAMERA_TYPES.EXTERNAL_CAMERA:
                            {
                                if (_cameraButtonDescriptor.ShowStudentCamera)
                                {
                                    _poCameraService.NextRemoteExternalCamera(applyRule);
                                }
                                else
                                {
                                    _poCameraService.NextLocalExternalCamera(applyRule);
                                }

                                break;
                            }
                    }

                }

                // Raised after either path with this object's Selectable, so listeners learn of
                // every left click.
                if (OnClickPISelectable != null)
                {
                    OnClickPISelectable(GetComponent<Selectable>());
                }
            }
        }

        /// <summary>
        /// Matches the conditional subscription in InitializeComponent.
        /// </summary>
        private void OnDestroy()
        {
            if(_cameraButtonDescriptor.IsCloneButton)
            {
                _poCameraService.OnCloneViewChanged -= HandleOnCloneViewChanged;
            }    
        }
    }
}
