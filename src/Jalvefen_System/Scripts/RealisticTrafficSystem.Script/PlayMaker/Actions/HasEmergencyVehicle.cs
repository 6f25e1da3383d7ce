/*
 * Sends sendEvent every frame an emergency vehicle is behind within the threshold distance. On
 * entry the threshold is defaulted and copied into the FSM variable distance, which the per-frame
 * CheckLane compares against. The perception controller comes from the vehicle-ready subscription,
 * and no event is sent before it arrives.
 */
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Autodrive;
using TellaDor.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {
    [Tooltip("Gets feedback when exists a emergency vehicle behind user vehicle at a distance")]
    [ActionCategory("Traffic Infractions")]
    public class HasEmergencyVehicle : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [RequiredField]
        [Tooltip("The event to send.")]
        public FsmEvent sendEvent;
        [RequiredField]
        [Tooltip("Distance from which the vehicle user must away from the lane")]
        public float thresholdDistance;
        /// <summary>
        /// FSM variable filled with thresholdDistance on entry; CheckLane reads its current value.
        /// </summary>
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
            // A threshold of zero or below becomes 200. The field itself is overwritten, so later
            // entries keep 200.
            if (ObjectUtil.IsNull(thresholdDistance) || thresholdDistance <= 0) {
                thresholdDistance = 200;
            }

            // Written on every entry, so any value set in the variable beforehand is replaced by
            // the threshold.
            distance.Value = thresholdDistance;

            CheckLane();
        }

        public override void OnUpdate() {
            CheckLane();
        }

        void CheckLane() {
            // Inclusive: a vehicle at exactly the distance triggers; no latch, so it repeats each
            // frame.
            if (ObjectUtil.IsNotNull(vehiclePerception) && vehiclePerception.HasEmergencyVehicleBehind &&
                vehiclePerception.EmergencyVehicleDistance <= distance.Value) {
                Fsm.Event(eventTarget, sendEvent);
            }
        }
    }
}
