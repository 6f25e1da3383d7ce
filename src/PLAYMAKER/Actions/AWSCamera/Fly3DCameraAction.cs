/*
 * PlayMaker state action for a free-look 3D camera. OnEnter resets the yaw and pitch targets,
 * takes the owner's position as the move target, tilts the camera to 45° pitch and listens for the
 * 2D mode signal, which fires To2DStateEvent. Each frame it adds look input to the targets and
 * clamps them. It then eases the local rotation toward the targets, moves the target position
 * along right and forward, and damps the transform toward it. OnExit removes the listener.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TrainingManager.Signals;
using UnityEngine;
using Zenject;

/// <summary>
/// Custom camera fly movement
/// </summary>
[ActionCategory("JALTALOR Camera")]
public partial class Fly3DCameraAction : FsmStateAction
{
    #region PUBLIC ATTRIBUTES
    public FsmFloat ShiftAdd = 4f;
    public FsmFloat CamSens = 0.25f;
    /// <summary>
    /// Limits in degrees passed to ClampAngle for the accumulated pitch and yaw targets.
    /// </summary>
    public FsmFloat MinVerticalAngle = -80f;
    public FsmFloat MaxVerticalAngle = 80f;
    public FsmFloat MinHorizontalAngle = -180f;
    public FsmFloat MaxHorizontalAngle = 180f;
    public FsmFloat DampingHorizontal = 4f;
    public FsmFloat DampingVertical = 4f;
    public FsmFloat MoveSpeed = 50f;
    public FsmFloat MoveDamping = 5f;
    public FsmEvent To2DStateEvent;
    #endregion


    #region PRIVATE ATTRIBUTES
    private Transform _cachedTransform;

    private Camera2DModeSignal _camera2DModeSignal;
    // Injected services.
    private IInputService _inputService;

    /// <summary>
    /// Accumulated look targets in degrees, not the camera's current angles.
    /// </summary>
    private float _mRotH;
    private float _mRotV;
    #endregion

    #region PUBLIC METHODS
    public override void Awake()
    {
        _cachedTransform = Owner.transform;
    }

    /// <summary>
    /// Inecting ocurrs before start
    /// </summary>
    [Inject]
    private void Construct(IInputService inputService, Camera2DModeSignal camera2DModeSignal)
    {
        _inputService = inputService;
        _camera2DModeSignal = camera2DModeSignal;
    }

    public override void OnUpdate()
    {
        Update();
    }

    public override void OnEnter()
    {
        // The targets are reset to 0 while the pitch is set to 45°, so without input the camera
        // eases back toward level pitch and zero yaw.
        _mRotH = _mRotV = 0f;
        _mPos = _cachedTransform.transform.position;
        _cachedTransform.transform.rotation = Quaternion.Euler(45f, 0f,0f);

        _camera2DModeSignal.Listen(HandleOnCameraOrthoModePressed);
    }

    public override void OnExit()
    {
        _camera2DModeSignal.Unlisten(HandleOnCameraOrthoModePressed);
    }
    #endregion

    #region PRIVATE METHODS
    private void HandleOnCameraOrthoModePressed()
    {
        Fsm.Event(To2DStateEvent);
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    private void Update()
    {
        if(_inputService == null)
        {
            return;
        }

        float mouseScrolVert = 0f;
        float mouseScrolHor = 0f;

        // Holding input 319 switches look input to the other pair of axes; either pair is scaled
        // by CamSens below.
        if (_inputService.GetButton(319))
        {
        mouseScrolVert = _inputService.GetAxis(283);
        mouseScrolHor = _inputService.GetAxis(282);
        }
        else
        {
            mouseScrolVert = _inputService.GetAxis(286);
            mouseScrolHor = _inputService.GetAxis(287);
        }

        // Make the camera look in that direction
        _mRotH += mouseScrolHor * CamSens.Value;
        // E.g. an axis value of 2 with CamSens 0.25 adds 0.5° to the target per frame.
        _mRotV += mouseScrolVert * CamSens.Value;

        // Limit the rotation to certain angles
        _mRotH = BaseCameraBehaviourAction.ClampAngle(_mRotH, MinHorizontalAngle.Value, MaxHorizontalAngle.Value);
        // Clamping the targets, not the transform, keeps input from piling up past the limits.
        _mRotV = BaseCameraBehaviourAction.ClampAngle(_mRotV, MinVerticalAngle.Value, MaxVerticalAngle.Value);

        // LerpAngle takes the shorter way around, so a 0–360 current angle against a negative
        // target still turns correctly; with damping 4 at 50 fps, each frame covers 8% of the
        // remaining angle.
        float rotationH = Mathf.LerpAngle(_cachedTransform.localEulerAngles.y, _mRotH, DampingHorizontal.Value * Time.deltaTime);
        float rotationV = Mathf.LerpAngle(_cachedTransform.localEulerAngles.x, _mRotV, DampingVertical.Value * Time.deltaTime);

        // Roll is carried over from the current transform.
        _cachedTransform.localRotation = Quaternion.Euler(rotationV, rotationH, _cachedTransform.localEulerAngles.z);

        // Move the Camera
        if (MoveSpeed.Value > 0f)
        {
            // Moving forward units/sec, amount
            float frameMoveSpeed = MoveSpeed.Value * Time.deltaTime;
            
            // Shifting makes for faster movements
            if (_inputService.GetButton(288))
            { frameMoveSpeed *= ShiftAdd.Value; }

            // Forward includes the pitch, so moving forward while looking down also descends.
            float moveDirHor = _inputService.GetAxis(284);
            float moveDirVert = _inputService.GetAxis(285);

            _mPos += moveDirHor * _cachedTransform.right * frameMoveSpeed;
            Vector3 forward = new Vector3(_cachedTransform.forward.x, _cachedTransform.forward.y, _cachedTransform.forward.z);

            _mPos += moveDirVert * forward.normalized * frameMoveSpeed;
        }

        // Damping makes it smoother
        _cachedTransform.localPosition = Vector3.Lerp(_cachedTransform.localPosition, _mPos, MoveDamping.Value * Time.deltaTime);                
    }
#endregion
}
