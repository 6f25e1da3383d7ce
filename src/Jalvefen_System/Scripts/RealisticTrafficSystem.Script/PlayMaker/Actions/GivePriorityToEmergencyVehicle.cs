/*
 * Waits for an emergency vehicle to pass or fall back: sends continue whenever none is behind or
 * it is farther than distance. While one is within distance nothing is sent, so the FSM stays in
 * this state. The check runs on entry and every frame, using the perception controller from the
 * vehicle-ready subscription.
 */
using HutongGames.PlayMaker;
using Perception;
using Zenject;
using TellaDor.Autodrive;
using TellaDor.PlayMaker;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Traffic Infractions")]
    [Tooltip("Checks the behavior of giving priority to emergency vehicle.")]
    public class GivePriorityToEmergencyVehicle : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [RequiredField]
        [Tooltip("The event to send when there is a correct stop.")]
        public FsmEvent sendContinueEvent;
        [RequiredField]
        [Tooltip("Threshold distance to emergency vehicle")]
        public FsmFloat distance;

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
            CheckPriority();
        }

        public override void OnUpdate() {
            CheckPriority();
        }

        void CheckPriority() {
            // Also continues when perception isn't ready. With distance 50, a vehicle at 80 gives
            // continue, and one at 30 keeps waiting.
            if (ObjectUtil.IsNull(vehiclePerception) || !vehiclePerception.HasEmergencyVehicleBehind ||
                vehiclePerception.EmergencyVehicleDistance > distance.Value) {
                Fsm.Event(eventTarget, sendContinueEvent);
            }
        }
    }
}
