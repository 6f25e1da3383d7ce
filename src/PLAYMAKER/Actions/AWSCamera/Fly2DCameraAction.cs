/*
 * PlayMaker state action for a top-down camera. OnEnter points the owner straight down, takes its
 * position as the target _mPos and subscribes to three signals; OnExit unsubscribes them. Each
 * frame, pan input moves _mPos along the camera's right and up vectors. The height eases toward
 * the zoom slider value, and the transform is damped toward _mPos. The 3D mode signal fires
 * To3DStateEvent, and the movement-enable signal can freeze panning.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TrainingManager.Signals;
using UnityEngine;
using Zenject;

/// <summary>
/// Custom camera fly movement
/// </summary>
[ActionCategory("JALTALOR Camera")]
public partial class Fly2DCameraAction : FsmStateAction
{
    #region PUBLIC ATTRIBUTES
    /// <summary>
    /// Multiplier on the per-frame speed while input 288 is held, e.g. 50 × 4 = 200 units per
    /// second.
    /// </summary>
    public FsmFloat ShiftAdd = 4f;
    public FsmFloat CamSens = 0.25f;
    public FsmFloat DampingHorizontal = 4f;
    public FsmFloat DampingVertical = 4f;
    public FsmFloat MoveSpeed = 50f;
    public FsmFloat MoveDamping = 5f;
    public FsmEvent To3DStateEvent;
    #endregion

    #region PRIVATE ATTRIBUTES
    private Transform _cachedTransform;

    // Injected services.
    private IInputService _inputService;

    // Signals
    private Camera3DModeSignal _camera3DModeSignal;
    private CameraSliderZoom _cameraSliderZoom;
    private CameraEnableMovement _cameraEnableMovement;

    /// <summary>
    /// Starts at 0 until the first slider signal, so until then the height eases toward 0.
    /// </summary>
    private float _valueFromSlider;

    /// <summary>
    /// When false, pan input is ignored, but the height easing and position damping still run.
    /// </summary>
    private bool _enableMovement = true;
    #endregion

    #region PUBLIC METHODS
    public override void Awake()
    {
        // Cached once; all later moves act on the FSM owner's transform.
        _cachedTransform = Owner.transform;
    }

    /// <summary>
    /// Inecting ocurrs before start
    /// </summary>
    [Inject]
    private void Construct(IInputService inputService, Camera3DModeSignal camera3DModeSignal, CameraSliderZoom cameraSliderZoom, CameraEnableMovement cameraEnableMovement)
    {
        _inputService = inputService;
        _camera3DModeSignal = camera3DModeSignal;
        _cameraSliderZoom = cameraSliderZoom;
        _cameraEnableMovement = cameraEnableMovement;
    }

    public override void OnUpdate()
    {
        Update();
    }

    public override void OnEnter()
    {
        // The target starts at the current position so entering the state doesn't jump the camera.
        _mPos = _cachedTransform.transform.position;
        _cachedTransform.transform.rotation = Quaternion.Euler(90, 0, 0);

        // Handlers are removed in OnExit, so they act only while this state is active.
        _camera3DModeSignal.Listen(HandleOnCameraOrthoModePressed);
        _cameraSliderZoom.Listen(HandleOnCameraSliderZoom);
        _cameraEnableMovement.Listen(HandleOnCameraEnableMovement);
    }

    public override void OnExit()
    {
        _camera3DModeSignal.Unlisten(HandleOnCameraOrthoModePressed);
        _cameraSliderZoom.Unlisten(HandleOnCameraSliderZoom);
        _cameraEnableMovement.Unlisten(HandleOnCameraEnableMovement);
    }
    #endregion

    #region PRIVATE METHODS
    private void HandleOnCameraOrthoModePressed()
    {
        Fsm.Event(To3DStateEvent);
    }

    private void HandleOnCameraSliderZoom(float value)
    {
        _valueFromSlider = value;
    }

    private void HandleOnCameraEnableMovement(bool value)
    {
        _enableMovement = value;
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    private void Update()
    {
        // Nothing moves until Construct has supplied the input service.
        if(_inputService == null)
        {
            return;
        }

        // Move the Camera
        if (MoveSpeed.Value > 0f)
        {
            // Moving forward units/sec, amount
            float frameMoveSpeed = MoveSpeed.Value * Time.deltaTime;

            // Shifting makes for faster movements
            if (_inputService.GetButton(288))
            { frameMoveSpeed *= ShiftAdd.Value; }

            // Both stay zero while movement is disabled.
            float moveDirHor = 0f;
            float moveDirVert = 0f;

            if (_inputService.GetButton(319) && _enableMovement)
            {
                // Only these axes, read while input 319 is held, are scaled by CamSens; the other
                // pair below is used raw.
                moveDirHor = -_inputService.GetAxis(283) * CamSens.Value;
                moveDirVert = _inputService.GetAxis(282) * CamSens.Value;
            }
            // Arrows
            else if(_enableMovement)
            {
                moveDirHor = _inputService.GetAxis(285);
                moveDirVert = _inputService.GetAxis(284);
            }

            // With the 90° pitch from OnEnter, right is world x and up is world +z, so vertical
            // input pans along x and horizontal input along z.
            _mPos += moveDirVert * _cachedTransform.right * frameMoveSpeed;
            // The lerp factor is frameMoveSpeed, e.g. 50 × 0.02 = 1 at 50 fps, so the height snaps
            // to the slider value; Mathf.Lerp clamps factors above 1.
            _mPos = new Vector3(_mPos.x, Mathf.Lerp(_mPos.y, _valueFromSlider, frameMoveSpeed), _mPos.z);

            // Uses the camera's up vector as "forward", because the camera looks straight down.
            Vector3 forward = new Vector3(_cachedTransform.up.x, _cachedTransform.up.y, _cachedTransform.up.z);

            _mPos += moveDirHor * forward.normalized * frameMoveSpeed;
        }

        // Damping makes it smoother
        _cachedTransform.localPosition = Vector3.Lerp(_cachedTransform.localPosition, _mPos, MoveDamping.Value * Time.deltaTime);                
    }
#endregion
}
