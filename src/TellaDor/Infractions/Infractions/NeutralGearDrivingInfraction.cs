/*
 * Detects driving above a set speed with the engine on while the gearbox is in gear 0. Inject
 * disables the component until Init has resolved the vehicle, gearbox and engine and built the
 * edge detector. Update then feeds the combined condition every frame. The detector's OnHigh event
 * fires the infraction, and IsInfringing reads its RawSignal.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{
  public class NeutralGearDrivingInfraction : InfractionMonobehaviour
  {
    private IGearbox          gearbox;
    private IVehicle          vehicle;
    private IEngine           engine;
    
    #region Injection

    private IVehicleService vehicleService;
    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      enabled                 = false;
      this.vehicleService     = vehicleService;
    }
    #endregion
    private FilteredSignalEdge flankedNeutralGearDriving = null;

    public override void Init()
    {
      
      vehicle  = vehicleService.MainVehicle.Dynamics;
      gearbox  = vehicle.GetInteriorComponent<IGearbox>();
      engine   = vehicle.GetInteriorComponent<IEngine>();
      flankedNeutralGearDriving  = new FilteredSignalEdge(1f, 1f);
      flankedNeutralGearDriving.OnHigh += OnNeutralGearDrivingDetected;
      enabled = true;
      _initialized = true;
    }
    private void OnNeutralGearDrivingDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      bool drive = vehicle.VehicleRigidbody.SpeedInMeterPerSecond() > SpeedInMetersPerSec;
      bool isNeutralGear = gearbox.Gear() == 0;
      bool condition = engine.IsWorking() == true && drive == true && isNeutralGear == true;

      flankedNeutralGearDriving.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedNeutralGearDriving != null && flankedNeutralGearDriving.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedNeutralGearDriving.OnHigh -= OnNeutralGearDrivingDetected;
      }
      base.Dispose();
    }

    /// <summary>
    /// Public and therefore serialized by Unity. It defaults to 0, at which any speed above zero
    /// counts as driving; the comparison is strict, so a speed equal to this value does not.
    /// </summary>
    public float SpeedInMetersPerSec;
  }
}
