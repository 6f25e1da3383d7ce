using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TellaDor.Configuration;
using Zenject;
using TellaDor.Utils;
using System;

namespace TellaDor.Services.VR
{
  /// <summary>
  /// Describes the Global VR Service.
  /// </summary>
  public class GlobalVRService : IGlobalVRService
  {
    #region Dependency Injection

    public GlobalVRService(
        IConfiguration configuration
      , ICoroutineService coroutine
      , [Inject(Id = "TrackedDevices")]
        GameObject rootTrackedDevices)
    {
      this._configuration        = configuration;
      this._coroutine            = coroutine;
      this._rootTrackedDevices   = rootTrackedDevices;
    }

    #endregion

    #region IGlobalService

    public string ServiceName { get; private set; }

    public bool IsServiceReady { get; private set; }

    #region IService

    public event ServiceReady OnServiceReady;

    public event ServiceInitializationFailed OnServiceFailed;

    #endregion

    /// <summary>
    /// Initializes the GlobalVRService data.
    /// </summary>
    public void GlobalInitialization()
    {
      this._coroutine.StartCoroutine( this, this.Initialize() );
    }

    #endregion

    #region IGlobalVRService

    public void LoadCalibration()
    {
      this.LoadCalibratedValues();
    }

    /// <summary>
    /// Loads the saved calibrated values.
    /// </summary>
    private void LoadCalibratedValues()
    {
      var calibratedValuesFile = Application.dataPath + FileUtils.SEPARATOR_CHARACTER + ".." + FileUtils.SEPARATOR_CHARACTER + "Temp" + FileUtils.SEPARATOR_CHARACTER + "calibration.vrc";

      if ( File.Exists( calibratedValuesFile ) == false ) return;

      //Cleanup existing values
      this._calibratedValues.Clear();

      using ( var fileIn = new StreamReader( calibratedValuesFile) )
      {
        while( fileIn.EndOfStream == false )
        {
          var values = fileIn.ReadLine().Split( new [] { ';' } );
          var piece = (CalibrableObject.CalibrablePiece)( int.Parse( values[ 0 ] ) );
          var calibratedValue = new Vector3( float.Parse( values[ 1 ] ), float.Parse( values[ 2 ] ), float.Parse( values[ 3 ] ) );
          this._calibratedValues[ piece ] = calibratedValue;
        }
      }
    }

    /// <summary>
    /// Is LeapMotion enabled?
    /// </summary>
    /// <returns></returns>
    public bool UsesLeapMotion()
    {
      return this.ConfigUsesLeapMotion();
    }

    /// <summary>
    /// Checks if the simulator is running VR mode.
    /// </summary>
    /// <returns></returns>
    public bool IsVR()
    {
      return UnityEngine.XR.XRDevice.isPresent;
    }

    #region VR Debug

    /// <summary>
    /// Sets the debug display mode.
    /// </summary>
    /// <param name="debug"></param>
    public void DebugBaseStations( bool debug )
    {
      try
      {
        if ( this._debugVrPosition != null )
        {
          this._debugVr.transform.parent = this._debugVrPosition;
          TransformUtils.ResetLocalTransform( this._debugVr.transform );
        }
        this._debugVr.SetActive( debug );
      }
      catch { }
    }

    public void SetDebugCenter( Transform parent )
    {
      this._debugVrPosition = parent == null ? this._rootTrackedDevices.transform : parent;
      this.DebugBaseStations( parent != null && this._debugVr.activeInHierarchy );
    }

    #endregion

    /// <summary>
    /// Gets the position of the desired piece.
    /// </summary>
    /// <param name="piece">The piece to retrieve.</param>
    /// <returns></returns>
    public Vector3 GetCalibratedPosition( CalibrableObject.CalibrablePiece piece )
    {
      if ( this._calibratedValues.ContainsKey( piece ) )
      {
        return this._calibratedValues[ piece ];
      }

      return CalibrableObject.INVALID_POSITION;
    }

    #endregion

    #region Private operations

    /// <summary>
    /// Initializes the service using coroutines.
    /// </summary>
    /// <returns></returns>
    private IEnumerator<float> Initialize()
    {
      // Instantiates the tracked devices gameObjects.
      this._debugVr = UnityEngine.Object.Instantiate<GameObject>( Resources.Load<GameObject>( "TrackedDevices" ) );

      // Waits a little to let all devices initialize.
      yield return CoroutineUtils.WaitForSeconds( 0.5f );

      // Disable the baseStations for a clean start.
      this.DebugBaseStations( false );

      // Load the calibration data.
      this.LoadCalibratedValues();

      this.IsServiceReady = true;

      if ( this.OnServiceReady != null ) this.OnServiceReady( this );
    }

    #region Configuration

    /// <summary>
    /// Gets the LeapMotion Configuration value.
    /// </summary>
    /// <returns></returns>
    private bool ConfigUsesLeapMotion()
    {
      try
      {
        return this._configuration.GetIntValue( "Configuration_Uses_LeapMotion" ) != 0;
      }
      catch ( Exception )
      {
        return false;
      }
    }
    #endregion

    #endregion

    #region Private members

    private IConfiguration _configuration;
    private ICoroutineService _coroutine;
    private GameObject _debugVr;
    private Transform _debugVrPosition;
    private GameObject _rootTrackedDevices;

    private readonly Dictionary<CalibrableObject.CalibrablePiece, Vector3> _calibratedValues = new Dictionary<CalibrableObject.CalibrablePiece, Vector3>();

    #endregion
  }
}
