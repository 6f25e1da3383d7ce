/*
 * Raises an infraction when the main vehicle tilts too far in pitch or roll, as read from its
 * inclinometer. Inject disables the component. Init resolves the inclinometer, creates the edge
 * detector, subscribes its OnHigh event to FireInfractionEvent and re-enables Update, which feeds
 * the tilt condition each frame.
 */
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
  using VehicleDynamics.Components;
  using Zenject;
  public class InclinationInfraction : InfractionMonobehaviour
  {
    #region Injection

    private IVehicleService vehicleService;

    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      this.vehicleService = vehicleService;
      enabled = false;
    }
    #endregion
    private FilteredSignalEdge flankedInclination = null;

    private IInclinometer inclinometer;

    public override void Init()
    {
      inclinometer = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IInclinometer>();
      
      flankedInclination = new FilteredSignalEdge(0.1f, 0.1f);
      
      flankedInclination.OnHigh += OnInclination;

      enabled = true;
      _initialized = true;
    }
    private void OnInclination()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      // Together with the next line, the condition is true when either axis reaches a magnitude of
      // 50, whatever the sign. For example, pitch -50 or roll 50 qualifies, while pitch 49.9 with
      // roll -49.9 does not.
      bool inclinationPitchExceeded = inclinometer.Pitching >= 50f || inclinometer.Rolling >= 50f;
      bool inclinationRollExceeded = inclinometer.Pitching <= -50f || inclinometer.Rolling <= -50f;
      bool condition = inclinationPitchExceeded || inclinationRollExceeded;
      
      flankedInclination.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedInclination != null && flankedInclination.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedInclination.OnHigh -= OnInclination;
      }
      base.Dispose();
    }
  }
}
