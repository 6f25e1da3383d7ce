/*
 * Sends sendEvent when the perceived driving direction disagrees with the
 * isCorrectVehicleDirection flag, letting the FSM react to a change of direction. The check runs
 * on entering the state and every frame after. The perception controller arrives through the
 * vehicle-ready subscription, and until then CheckDirection does nothing.
 */
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Autodrive;
using TellaDor.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {
    [Tooltip("Gets feedback about the direction of the vehicle on the road")]
    [ActionCategory("Traffic Infractions")]
    public class CheckVehicleDirection : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [RequiredField]
        [Tooltip("The event to send when the direction of the vehicle changes.")]
        public FsmEvent sendEvent;
        [Tooltip("Is correct the direction of the vehicle now?")]
        public FsmBool isCorrectVehicleDirection;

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
            CheckDirection();
        }

        public override void OnUpdate() {
            CheckDirection();
        }

        void CheckDirection() {
            if (ObjectUtil.IsNull(vehiclePerception)) {
                return;
            }
            // && binds tighter than ||, so this fires when the flag says correct but the vehicle
            // drives opposite, or the flag says wrong but it does not. With no latch, the event is
            // sent every frame the mismatch lasts.
            if (isCorrectVehicleDirection.Value && vehiclePerception.IsDrivingInOppositeDirection ||
                !isCorrectVehicleDirection.Value && !vehiclePerception.IsDrivingInOppositeDirection) {
                Fsm.Event(eventTarget, sendEvent);
            }
        }
    }
}
