/*
 * Watches the main vehicle each frame and raises an infraction when the lifter is high while the
 * vehicle moves fast with the engine on. Inject only stores the vehicle service and disables the
 * component, so Unity skips Update until Init has resolved the components, built the edge detector
 * and re-enabled it. Update feeds one boolean per frame into the FilteredSignalEdge, whose OnHigh
 * event calls FireInfractionEvent. IsInfringing reports the detector's RawSignal, and Dispose
 * detaches the handler before destroying the component.
 */
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
  public class DrivingWithLifterRaisedInfraction : InfractionMonobehaviour
  {
    /// <summary>
    /// The check uses at-or-above, so with 0.3 a LiftValue of exactly 0.3 already qualifies.
    /// </summary>
    [SerializeField] private float heightLimit = 0.3f; // Limit above which it's considered high height
    [SerializeField] private float speedLimit = 10f;   // Speed limit for the infraction
    #region Injection

    private ILifter     fork;

    private IVehicle vehicle;
    private IEngine  engine;
    private IVehicle vehicleQuery;

    private IVehicleService vehicleService;

    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      enabled = false;
      
      this.vehicleService = vehicleService;
    }
    #endregion
    private FilteredSignalEdge flankedDrivingWithForkRaised = null;

    public override void Init()
    {
      
      vehicle     = vehicleService.MainVehicle.Dynamics;
      engine      = vehicle.GetInteriorComponent<IEngine>();
      fork        = vehicle.GetInteriorComponent<ILifter>();
      vehicleQuery = vehicleService.MainVehicle.Dynamics;
      
      enabled   = true;
      
      flankedDrivingWithForkRaised          = new FilteredSignalEdge(1.0f, 1.0f);
      flankedDrivingWithForkRaised.OnHigh += OnDrivingWithForkRaisedDetected;
      _initialized                        = true;
    }
    private void OnDrivingWithForkRaisedDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      // Both signs are checked so reversing also counts: with speedLimit 10, -12 km/h qualifies,
      // while 8 or -8 does not.
      bool isHighSpeed = vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour() > speedLimit ||
                         vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour() < -speedLimit;

      bool isHeightAboveLimit = fork.LiftValue >= heightLimit;
      
      bool isEngineWorking = engine.IsWorking();
      // The condition holds if the fork is at or above the height limit, the speed exceeds the speed limit, and the engine is on
      bool condition  = isHeightAboveLimit == true && isHighSpeed == true && isEngineWorking == true;

      flankedDrivingWithForkRaised.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedDrivingWithForkRaised != null && flankedDrivingWithForkRaised.RawSignal;
    }
    public override void Dispose()
    {
      // Before Init the detector is null and no handler was attached, so unsubscribing is skipped.
      if (_initialized)
      {
        flankedDrivingWithForkRaised.OnHigh -= OnDrivingWithForkRaisedDetected;
      }
      base.Dispose();
    }

  }
}
