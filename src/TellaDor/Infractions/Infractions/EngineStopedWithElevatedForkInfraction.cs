/*
 * Flags switching the main vehicle off while the lifter is above a threshold, driven by ignition
 * key changes rather than by Update. Init resolves the lifter and ignition controller and
 * subscribes to key changes. The handler keeps the flag returned by IsInfringing, and Dispose
 * unsubscribes only when Init has run.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{

  public class EngineStopedWithElevatedForkInfraction : InfractionMonobehaviour
  {
    #region Injection

    private IIgnitionController  _ignition;

    private IVehicleService _vehicleService;

    private bool _isInfringing;
    private ILifter _lifter;
    
    [Inject]
    private void Construct(IVehicleService vehicleService)
    {
      _vehicleService = vehicleService;
      enabled         = false;
    }
    #endregion

    /// <summary>
    /// Public, so Unity serializes it per instance; the comparison below is strict, so with 0.1 a
    /// LiftValue of exactly 0.1 does not count.
    /// </summary>
    public float ForkHeightThreshold = 0.1f;

    public override void Init()
    {
      IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
      _lifter          = vehicle.GetInteriorComponent<ILifter>();
      _ignition        = vehicle.GetInteriorComponent<IIgnitionController>();
      
      _ignition.OnKeyStatusChange += HandleOnKeyStatusChange;

      enabled                     = true;
      _initialized = true;
    }

    private void HandleOnKeyStatusChange(IgnitionState newstatus)
    {
      // Off with the lift above the threshold sets the flag and fires; any other key state clears
      // it.
      if (newstatus == IgnitionState.Off)
      {
        if (_lifter.LiftValue > ForkHeightThreshold)
        {
          _isInfringing = true;
          FireInfractionEvent();
        }
      }
      else
      {
        _isInfringing = false;
      }
    }

    public override bool IsInfringing()
    {
      return _isInfringing;
    }

    public override void Dispose()
    {
      if (_initialized)
      {
        _ignition.OnKeyStatusChange -= HandleOnKeyStatusChange;
      }
      base.Dispose();
    }

  }
}
