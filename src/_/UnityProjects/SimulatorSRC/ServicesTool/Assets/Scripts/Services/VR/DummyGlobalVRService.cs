/*
 * IGlobalVRService for runs without VR. It always reports ready, says there is no VR and no Leap
 * Motion, and ignores calibration and debug calls. GlobalInitialization only raises
 * OnServiceReady.
 */
using UnityEngine;

namespace TellaDor.Services.VR
{
  public class DummyGlobalVRService : IGlobalVRService
  {
    public string ServiceName => "DummyGlobalVRService";

    public bool IsServiceReady => true;

    public event ServiceReady OnServiceReady;

    public event ServiceInitializationFailed OnServiceFailed;

    public void GlobalInitialization()
    {
      OnServiceReady?.Invoke( this );
    }

    public bool IsVR()
    {
      return false;
    }

    public bool UsesLeapMotion()
    {
      return false;
    }

    public void LoadCalibration()
    {
    }

    public Vector3 GetCalibratedPosition( CalibrableObject.CalibrablePiece piece )
    {
      // Returns zero for every piece. GlobalVRService instead returns
      // CalibrableObject.INVALID_POSITION for pieces it has no value for.
      return Vector3.zero;
    }

    public void DebugBaseStations( bool debug )
    {

    }

    public void SetDebugCenter( Transform parent )
    {
    }
  }
}
