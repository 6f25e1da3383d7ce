/*
 * Detects the ignition key in the Ignite state while the kickstand is mounted. Init resolves the
 * kickstand and ignition controller from the main vehicle and builds the edge detector, whose
 * OnHigh event fires the infraction. Update feeds the condition each frame, and IsInfringing
 * reports the detector's RawSignal. Dispose detaches the handler only once Init has run.
 */
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{
  public class KickstandInfracction : InfractionMonobehaviour
  {
      private IKickstand kickstand = null;
      private IIgnitionController ignitionController = null;
      private FilteredSignalEdge flankedIgnitionWithKickstand = null;
      #region Injection

      private IVehicleService vehicleService;
    
      [Inject]
      private void Inject(IVehicleService vehicleService)
      {
        this.vehicleService = vehicleService;
        enabled = false;
      }
      #endregion

      public override void Init()
      {
        kickstand = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IKickstand>();
        ignitionController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        
        // A vehicle without a kickstand leaves the component disabled, so Unity never calls Update
        // and the check stays inactive, although _initialized is still set below.
        enabled = (kickstand != null);
        
        flankedIgnitionWithKickstand          = new FilteredSignalEdge(0.1f, 0.1f);
        flankedIgnitionWithKickstand.OnHigh += OnIgnitionWithKickstandDetected;
        
        _initialized                         = true;
      }
      private void OnIgnitionWithKickstandDetected()
      {
        FireInfractionEvent();
      }
      private void Update()
      {
        if (!_initialized) return;
        
          // Only the Ignite state counts; with the stand mounted, a key at any other state does
          // not.
          bool condition = kickstand.IsMounted && ignitionController.KeyStatus == IgnitionState.Ignite;
          flankedIgnitionWithKickstand.Update(condition);
      }
      public override bool IsInfringing()
      {
        return flankedIgnitionWithKickstand != null && flankedIgnitionWithKickstand.RawSignal;
      }
      public override void Dispose()
      {
        if (_initialized)
        {
          flankedIgnitionWithKickstand.OnHigh -= OnIgnitionWithKickstandDetected;
        }
        base.Dispose();
      }
  }
}
