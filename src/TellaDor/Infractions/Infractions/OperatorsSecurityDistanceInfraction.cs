/*
 * Raises an infraction when the main vehicle's perception controller reports entities tagged
 * MineOperator around it. Init takes the perception controller and builds the edge detector, whose
 * OnHigh event fires the infraction. Update queries perception each frame and feeds the result in,
 * and IsInfringing reports the detector's RawSignal.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
  using Perception;
  
  public class OperatorsSecurityDistanceInfraction : InfractionMonobehaviour
  {
    /// <summary>
    /// Serialized with a default of 0, and passed as both the third and the fourth argument of the
    /// perception query.
    /// </summary>
    [SerializeField] private float SecurityDistance;
    #region Injection

    private IVehicleService vehicleService;

    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      // The component is not disabled here; the _initialized guard in Update keeps it from
      // querying before Init.
      this.vehicleService = vehicleService;
    }
    #endregion
    private IVehiclePerceptionController _vehiclePerception;
    private FilteredSignalEdge flankedOperatorsSecurityDistance = null;
    public override void Init()
    {
      _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
      
      flankedOperatorsSecurityDistance       = new FilteredSignalEdge(0.1f, 0.1f);
      flankedOperatorsSecurityDistance.OnHigh += OnOperatorsSecurityDistanceDetected;
      
      _initialized                            = true;
    }
    private void OnOperatorsSecurityDistanceDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      var condition = _vehiclePerception.HasEntitiesOfTypesAround(new List<Tags>() { Tags.MineOperator }, vector, SecurityDistance, SecurityDistance, 0f );
      flankedOperatorsSecurityDistance.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedOperatorsSecurityDistance != null && flankedOperatorsSecurityDistance.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedOperatorsSecurityDistance.OnHigh -= OnOperatorsSecurityDistanceDetected;
      }
      base.Dispose();
    }

    private Vector2 vector = new Vector2(0, 180);
  }
}
