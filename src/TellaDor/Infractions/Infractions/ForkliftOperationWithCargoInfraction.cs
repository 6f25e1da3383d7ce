using System.Collections;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{

  /// <summary>
  /// Flags moving while lifting a load above MassThreshold with LiftValue above GroundClearance.
  /// The flag then stays set for CooldownTimeInSeconds.
  /// </summary>
  public class ForkliftOperationWithCargoInfraction : InfractionMonobehaviour
  {
    #region Injection

    private ILifter          _lifter;
    
    private IVehicleService _vehicleService;
    
    [Inject]
    private void Construct(IVehicleService vehicleService)
    {
      _vehicleService = vehicleService;
      enabled         = false;
    }
    #endregion
    private bool _isInfringing;
    /// <summary>
    /// One cached instance is reused by every yield instead of allocating one per frame.
    /// </summary>
    private WaitForEndOfFrame _waitEndOfFrame;
    private IVehicleRigidbody _vehicleRigidbody;
    private bool _isCoolingDown;
    private bool _isChecking;
    public float CooldownTimeInSeconds = 5f;
    public float MassThreshold = 25f; // Mass is 25kg
    public float GroundClearance = 0.5f; // Ground clearance is 0.5m above the ground

    public override void Init()
    {
      IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
      _lifter          = vehicle.GetInteriorComponent<ILifter>();
      _vehicleRigidbody          = vehicle.GetInteriorComponent<IVehicleRigidbody>();
      _waitEndOfFrame = new WaitForEndOfFrame();

      enabled = true;
      _initialized = true;
    }

    IEnumerator CheckInfraction()
    {
      _isChecking = true;
      // The loop ends once the fork drops, the load falls below the threshold, or an infraction is
      // raised. After that, Update may start a new check.
      while (_isInfringing == false && (_lifter.LiftValue > GroundClearance && _lifter.MassLoaded > MassThreshold))
      {
        // The wait comes first, so lifting and speed are always read on a later frame than the one
        // that started the check.
        yield return _waitEndOfFrame;
        if (_lifter.IsLifting && _vehicleRigidbody.SpeedInMeterPerSecond() > 0.1)
        {
          _isInfringing = true;
          FireInfractionEvent();
          StartCoroutine(StartCoolingDown());
        }
      }
      _isChecking = false;
    }

    IEnumerator StartCoolingDown()
    {
      _isCoolingDown = true;

      // This uses a realtime wait, so the cooldown still elapses when Time.timeScale is 0.
      yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);

      _isCoolingDown = false;
      _isInfringing  = false;
    }

    private void Update()
    {
      // If there is a check infraction coroutine running, we don't need to check the vehicle movement
      if (_isChecking) return;

      if ( _lifter.LiftValue > GroundClearance)
      {
        // If we are in the cooldown period after an infraction, we don't need to check the vehicle movement
        if (_isCoolingDown ) return;
        
        // StartCoroutine runs CheckInfraction up to its first yield immediately. _isChecking is
        // therefore already true on the next frame, and checks never overlap.
        StartCoroutine(CheckInfraction());
      }
      else
      {
        // if the fork lifter is down we can pause the infraction check and reset the supervision.
        _isCoolingDown = false;
        // A cooldown coroutine that is still running will set both flags to false again when it
        // ends.
        _isInfringing  = false;
      }
    }

    public override bool IsInfringing()
    {
      return _isInfringing;
    }
  }
}
