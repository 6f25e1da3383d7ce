/*
 * Signals an upcoming stop: sends sendEvent when perception reports a stop whose status is
 * NotExecuting. The perception controller comes from the vehicle-ready subscription. The check
 * runs on entry and, only if everyFrame is set, each frame; otherwise the state finishes after one
 * check.
 */
using Zenject;
using HutongGames.PlayMaker;
using Perception; using Stimulus = Perception.Stimulus;
using TellaDor.PlayMaker;
using TellaDor.Autodrive;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Traffic Infractions")]
    [Tooltip("Gets feedback when exists a stop")]
    public class HasStop : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [Tooltip("The event to send.")]
        [RequiredField]
        public FsmEvent sendEvent;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private IVehicleService vehicleService;
        private IVehiclePerceptionController vehiclePerception;

        [Inject]
        public void PostInject(IVehicleService _vehicleService) {
            vehicleService = _vehicleService;
            vehicleService.SubscribeVehicleReady(onServiceReady);
        }

        void onServiceReady() {
            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
        }

        public override void OnEnter() {
            base.OnEnter();
            CheckStop();
            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            CheckStop();
        }

        void CheckStop() {
            // Nothing is sent before perception is ready, when no stop is perceived, or when the
            // stop's status is Doing or Finished.
            if (ObjectUtil.IsNotNull(vehiclePerception) && vehiclePerception.HasStop) {
                if (vehiclePerception.CurrentStopStatus == Stimulus.PrioritySignalStimulus.IntersectionStatus.NotExecuting) {
                    Fsm.Event(eventTarget, sendEvent);
                }
            }
        }
    }
}
