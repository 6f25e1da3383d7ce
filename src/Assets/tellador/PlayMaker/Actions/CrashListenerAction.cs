/*
 * Forwards a fall-off of the main vehicle to the state machine as CrashEvent. Injection registers
 * for vehicle readiness, and that callback caches the vehicle's IFallOff component. Entering the
 * state hooks the fall-off handler and exiting unhooks it, so a crash is reported only while the
 * state is active.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Logic")]
    public class CrashListenerAction : FsmStateAction
    {
        public FsmEvent CrashEvent;
        
        private IVehicleService vehicleService;
        private IFallOff fallOff;
 
        [Inject]
        private void Resolve(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            // Runs once the vehicle service reports the main vehicle ready. Until then fallOff
            // stays null.
            fallOff = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFallOff>();
        }

        private void OnFallOff()
        {
            if (CrashEvent != null)
            {
                Fsm.Event(CrashEvent);
            }
        }

        public override void OnEnter()
        {
            // If the vehicle was not ready when the state was entered, nothing is hooked, and no
            // crash is reported for this visit to the state.
            if(fallOff != null)
            {
                fallOff.OnFallOff += OnFallOff;
            }
            
            // The action finishes at once, but the handler stays attached until OnExit.
            Finish();
        }

        public override void OnExit()
        {
            if (fallOff != null)
            {
                fallOff.OnFallOff -= OnFallOff;
            }
        }
    }
}
