/*
 * Detects the main vehicle rotating past a set angle about its x or z axis, using the raw rotation
 * from its sensor controller. Inject disables the component until Init has resolved the sensor and
 * created the edge detector. Update then feeds the condition every frame, OnHigh fires the
 * infraction, and IsInfringing reads the RawSignal.
 */
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
  using VehicleDynamics.Components;
  using VehicleDynamics.Sensor;
  using Zenject;
  using UnityEngine;
  public class OverturnInfraction : InfractionMonobehaviour
  {
    #region Injection

    private IVehicleService vehicleService;

    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      enabled = false;
      this.vehicleService = vehicleService;
    }
    #endregion
    private FilteredSignalEdge flankedOverturn                  = null;

    private ISensorController vehicleSensor;

    [SerializeField] private float inclinationForInfraction;

    public override void Init()
    {
      
      vehicleSensor      = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
      flankedOverturn    = new FilteredSignalEdge(0.1f, 0.1f);
      flankedOverturn.OnHigh += OnOverturnDetected;

      enabled            = true;
      _initialized = true;
    }
    private void OnOverturnDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      // Magnitudes are compared, so with a limit of 35 a reading of -40 on x qualifies. The y axis
      // is ignored, and at the serialized default of 0 every reading meets the check.
      var condition = ( Mathf.Abs(vehicleSensor.RotationRaw.x)   >= inclinationForInfraction
                    || Mathf.Abs(vehicleSensor.RotationRaw.z) >= inclinationForInfraction);
      flankedOverturn.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedOverturn != null && flankedOverturn.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedOverturn.OnHigh -= OnOverturnDetected;
      }
      base.Dispose();
    }
  }
}
