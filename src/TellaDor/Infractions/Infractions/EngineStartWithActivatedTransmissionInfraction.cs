/*
 * Flags starting the main vehicle while a gear is engaged, reacting to ignition key changes
 * instead of polling in Update. Init resolves the gearbox and ignition controller and subscribes
 * to OnKeyStatusChange. The handler sets the flag returned by IsInfringing, and Dispose
 * unsubscribes only if Init ran.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{

  public class EngineStartWithActivatedTransmissionInfraction : InfractionMonobehaviour
  {
    #region Injection

    private IGearbox             _gearbox;
    private IIgnitionController  _ignition;
    
    private IVehicleService _vehicleService;

    [Inject]
    private void Construct(IVehicleService vehicleService)
    {
      _vehicleService = vehicleService;
      enabled         = false;
    }
    #endregion

    private bool _isInfringing;

    public override void Init()
    {
      IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
      _gearbox         = vehicle.GetInteriorComponent<IGearbox>();
      _ignition        = vehicle.GetInteriorComponent<IIgnitionController>();
      
      _ignition.OnKeyStatusChange += HandleOnKeyStatusChange;

      enabled        = true;
      _initialized = true;
    }

    private void HandleOnKeyStatusChange(IgnitionState newstatus)
    {
      // Moving the key to Ignite or On with a gear other than 0 sets the flag and fires, once per
      // such change. Ignite or On with gear 0 leaves the flag as it was, and any other key state
      // clears it.
      if (newstatus == IgnitionState.Ignite || newstatus == IgnitionState.On)
      {
        if (_gearbox.Gear() != 0)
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
