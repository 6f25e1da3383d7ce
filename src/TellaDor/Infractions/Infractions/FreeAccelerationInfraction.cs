/*
 * Detects pressing the throttle with the engine running while the gearbox is in gear 0 and not
 * shifting. Inject disables the component until Init has resolved the gearbox, input and engine
 * and built the edge detector. After that, Update feeds the combined condition to the detector
 * every frame. Its OnHigh event fires the infraction, IsInfringing reads its RawSignal, and
 * Dispose detaches the handler only if Init ran.
 */
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
  using VehicleDynamics.Components;
  using Zenject;
  public class FreeAccelerationInfraction : InfractionMonobehaviour
  {
    private IGearbox gearbox;
    private IVehicleInput input;
    private IEngine engine;
    
    #region Injection

    private IVehicleService vehicleService;
    
    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      this.vehicleService = vehicleService;
      enabled = false;
    }
    #endregion
    private FilteredSignalEdge flankedFreeAcceleration = null;

    public override void Init()
    {
      
      IVehicle vehicle = vehicleService.MainVehicle.Dynamics;
      gearbox          = vehicle.GetInteriorComponent<IGearbox>();
      input            = vehicle.GetInteriorComponent<IVehicleInput>();
      engine           = vehicle.GetInteriorComponent<IEngine>();
      
      flankedFreeAcceleration = new FilteredSignalEdge(0.1f, 0.1f);
      
      flankedFreeAcceleration.OnHigh += OnFreeAccelerationDetected;

      enabled = true;
      _initialized = true;
    }
    private void OnFreeAccelerationDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      // The comparison is strict: a throttle of exactly 0.05 does not count, while 0.06 does.
      bool hasAccelerator = input.Throttle() > 0.05f;
      bool isBeingInParkingPosition = gearbox.Gear() == 0;
      // Requiring that no shift is in progress keeps throttle applied during a gear change out of
      // this check.
      bool isBeingShifting = gearbox.IsShifting();
      bool condition = engine.IsWorking() == true && hasAccelerator == true && isBeingInParkingPosition == true && isBeingShifting == false;
      flankedFreeAcceleration.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedFreeAcceleration != null && flankedFreeAcceleration.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedFreeAcceleration.OnHigh -= OnFreeAccelerationDetected;
      }
      base.Dispose();
    }
  }
}
