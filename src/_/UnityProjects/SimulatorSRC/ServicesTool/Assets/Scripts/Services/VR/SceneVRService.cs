namespace TellaDor.Services.VR
{
  /// <summary>
  /// VR service of a scene. With a headset it reloads the cockpit calibration (the pieces take their place when it is
  /// ready) and hangs the base stations' debug view from the driving camera's pivot; without one there is no VR rig to
  /// wait for and it is ready at once.
  /// </summary>
  public class SceneVRService : AbstractService, ISceneVRService
  {
    private readonly IGlobalVRService _globalVrService;
    private readonly IAWSCameraService _cameraService;

    public SceneVRService( ServiceHelper serviceHelper, IGlobalVRService globalVrService, IAWSCameraService cameraService ) : base( serviceHelper )
    {
      this._globalVrService = globalVrService;
      this._cameraService = cameraService;
    }

    public override event ServiceReady OnServiceReady;

    public override event ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene( IExerciseConfiguration exerciseConfiguration )
    {
      if ( CheckInstance() )
      {
        OnServiceFailed?.Invoke( this, 19, SERVICE_INITIALIZED_TWICE, string.Format( SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName ) );
        return;
      }

      if ( this._globalVrService.IsVR() )
      {
        this._globalVrService.LoadCalibration();
        this._globalVrService.SetDebugCenter( this._cameraService.CurrentPivot == null ? null : this._cameraService.CurrentPivot.transform );
      }

      IsServiceReady = true;
      OnServiceReady?.Invoke( this );
    }

    public void OnExerciseEndInScene()
    {
      IsServiceReady = false;
    }

    public void FinalizeInScene()
    {
      if ( this._globalVrService.IsVR() )
      {
        this._globalVrService.SetDebugCenter( null );
      }
    }
  }
}
