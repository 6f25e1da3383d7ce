/*
 * Reports entering a pedestrian crossing: sends the infraction event every frame perception's
 * HasSteppedOnPedestrianCrossing is true. The perception controller comes from the vehicle-ready
 * subscription, and nothing is sent before it arrives. The check runs on entry and every frame
 * with no latch, so the event repeats while the flag holds.
 */
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Autodrive;
using TellaDor.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {
    [Tooltip("Gets feedback when it has stepped on reserved node for one pedestrian")]
    [ActionCategory("Traffic Infractions")]
    public class StepOnReservedNodeForPedestrian : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [RequiredField]
        [Tooltip("The event to send when exists infraction.")]
        public FsmEvent sendInfractionEvent;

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

        /// <summary>
        /// Reset clears the event target and event.
        /// </summary>
        public override void Reset() {
            eventTarget = null;
            sendInfractionEvent = null;
        }

        public override void OnEnter() {
            base.OnEnter();
            CheckYield();
        }

        public override void OnUpdate() {
            CheckYield();
        }

        void CheckYield() {
            if (ObjectUtil.IsNotNull(vehiclePerception) && vehiclePerception.HasSteppedOnPedestrianCrossing) {
                Fsm.Event(eventTarget, sendInfractionEvent);
            }
        }
    }
}
