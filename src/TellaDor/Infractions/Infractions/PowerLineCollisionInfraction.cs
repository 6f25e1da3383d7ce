/*
 * Raises an infraction while the main vehicle's perception controller reports power line entities.
 * Init takes the perception controller and builds the edge detector, whose OnHigh event calls
 * FireInfractionEvent. Update copies the perception flag into the detector each frame,
 * IsInfringing reads its RawSignal, and Dispose detaches the handler once initialized.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
  using Perception;
  
  public class PowerLineCollisionInfraction : InfractionMonobehaviour
  {
    #region Injection

    private IVehicleService vehicleService;

    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      // The component is left enabled; the _initialized check in Update keeps it from reading
      // perception before Init has run.
      this.vehicleService = vehicleService;
    }
    #endregion
    private IVehiclePerceptionController _vehiclePerception;
    private FilteredSignalEdge flankedPowerLineCollision = null;
    public override void Init()
    {
      _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
      
      flankedPowerLineCollision       = new FilteredSignalEdge(0.1f, 0.1f);
      flankedPowerLineCollision.OnHigh += OnPowerLineCollisionDetected;
      
      _initialized= true;
    }
    private void OnPowerLineCollisionDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      // The existence of power lines recorded from raycasting
      var condition = _vehiclePerception.HasPowerLineEntities;
      flankedPowerLineCollision.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedPowerLineCollision != null && flankedPowerLineCollision.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedPowerLineCollision.OnHigh -= OnPowerLineCollisionDetected;
      }
      base.Dispose();
    }

    private Vector2 vector = new Vector2(0, 180);
  }
}
