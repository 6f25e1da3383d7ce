/*
 * Sends sendEvent every frame perception reports the vehicle in its correct lane, with no latch.
 * The perception controller comes from the vehicle-ready subscription, and nothing is sent before
 * it is set. OnEnter does no check, so the earliest event comes on the first OnUpdate.
 */
using Zenject;
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Autodrive;
using TellaDor.PlayMaker;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Traffic Infractions")]
    [Tooltip("Gets feedback when vehicle is in a correct lane")]
    public class UsingCorrectLane : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [RequiredField]
        [Tooltip("The event to send.")]
        public FsmEvent sendEvent;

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
        }

        public override void OnUpdate() {
            CheckLane();
        }

        void CheckLane() {
            if (ObjectUtil.IsNotNull(vehiclePerception) && vehiclePerception.IsInCorrectLane) {
                Fsm.Event(eventTarget, sendEvent);
            }
        }
    }
}
