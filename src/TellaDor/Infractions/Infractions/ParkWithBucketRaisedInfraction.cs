/*
 * Flags holding the handbrake at standstill while the dumper's bucket is raised. Inject disables
 * the component until Init has resolved the input, dumper and rigidbody and built the edge
 * detector. Update combines them into one condition per frame, and the detector's OnHigh event
 * fires the infraction. IsInfringing reads its RawSignal, and Dispose detaches the handler only
 * after Init.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{
  
  public class ParkWithBucketRaisedInfraction : InfractionMonobehaviour
  {
    IVehicle vehicle;
    IVehicleInput input;
    IDumper dumper;
    IVehicleRigidbody vehicleRB;
    
    #region Injection

    private IVehicleService vehicleService;
    
    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
      enabled = false;
      this.vehicleService = vehicleService;
    }
    #endregion
    private FilteredSignalEdge flankedParkWithBucketRaised = null;

    public override void Init()
    {
      
      vehicle                   = vehicleService.MainVehicle.Dynamics;
      input                     = vehicle.GetInteriorComponent<IVehicleInput>();
      dumper                    = vehicle.GetInteriorComponent<IDumper>();
      vehicleRB                 = vehicle.VehicleRigidbody;
      enabled = true;
      
      
      flankedParkWithBucketRaised          = new FilteredSignalEdge(0.1f, 0.1f);
      flankedParkWithBucketRaised.OnHigh += OnParkWithBucketRaisedDetected;
      _initialized                          = true;
    }
    private void OnParkWithBucketRaisedDetected()
    {
      FireInfractionEvent();
    }
    private void Update()
    {
      if (!_initialized) return;
      
      // Above 1 m/s counts as moving, so exactly 1.0 still counts as standing.
      bool absoluteSpeedIsMoving = vehicleRB.SpeedInMeterPerSecond() > 1.0f;

      bool parkingBreak = input.IsHandbrake() && !absoluteSpeedIsMoving;
      
      // With the handbrake on at 0.8 m/s and a DumpPosition of 0.1, the condition holds; a
      // DumpPosition of 0.04 or a speed of 1.2 m/s clears it.
      var condition = (dumper.DumpPosition >= 0.05f && parkingBreak);
      flankedParkWithBucketRaised.Update(condition);
    }
    public override bool IsInfringing()
    {
      return flankedParkWithBucketRaised != null && flankedParkWithBucketRaised.RawSignal;
    }
    public override void Dispose()
    {
      if (_initialized)
      {
        flankedParkWithBucketRaised.OnHigh -= OnParkWithBucketRaisedDetected;
      }
      base.Dispose();
    }
  }
}
