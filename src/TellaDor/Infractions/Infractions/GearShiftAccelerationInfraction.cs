/*
 * Detects pressing the throttle with the engine running while the gearbox reports a shift in
 * progress. Injection disables the component, so Update does not run before Init has resolved the
 * gearbox, input and engine and created the edge detector. Each frame the combined condition goes
 * to the detector, whose OnHigh event fires the infraction. IsInfringing reads its RawSignal, and
 * Dispose detaches the handler once initialized.
 */
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
  using VehicleDynamics.Components;
  using Zenject;
  public class GearShiftAccelerationInfraction : InfractionMonobehaviour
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
    private FilteredSignalEdge flankedGearShiftAcceleration = null;

    public override void Init()
    {
      IVehicle vehicle = vehicleService.MainVehicle.Dynamics;
      gearbox          = vehicle.GetInteriorComponent<IGearbox>();
      input            = vehicle.GetInteriorComponent<IVehicleInput>();
      engine                  = vehicle.GetInteriorComponent<IEngine>();
      
      flankedGearShiftAcceleration = new FilteredSignalEdge(0.05f, 0.1f);
      
      flankedGearShiftAcceleration.OnHigh += OnGearShiftAccelerationDetected;

      enabled = true;
      _initialized = true;
    }
    private void OnGearShiftAccelerationDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      // Throttle must exceed 0.05 strictly, the same threshold as the free acceleration check, so
      // a pedal resting at exactly 0.05 is ignored.
      bool hasAccelerator = input.Throttle() > 0.05f;
      bool isBeingShifting = gearbox.IsShifting();
      
      bool condition = engine.IsWorking() == true && hasAccelerator == true && isBeingShifting == true;
      flankedGearShiftAcceleration.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedGearShiftAcceleration != null && flankedGearShiftAcceleration.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedGearShiftAcceleration.OnHigh -= OnGearShiftAccelerationDetected;
      }
      base.Dispose();
    }
  }
}
