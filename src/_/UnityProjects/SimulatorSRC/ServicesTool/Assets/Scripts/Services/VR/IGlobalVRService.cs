using UnityEngine;

namespace TellaDor.Services.VR
{
  /// <summary>
  /// Global VR service: tells whether the simulator runs in VR and keeps the calibration of the VR pieces.
  /// </summary>
  public interface IGlobalVRService : IGlobalService
  {
    bool IsVR();

    bool UsesLeapMotion();

    void LoadCalibration();

    Vector3 GetCalibratedPosition( CalibrableObject.CalibrablePiece piece );

    void DebugBaseStations( bool debug );

    void SetDebugCenter( Transform parent );
  }
}
