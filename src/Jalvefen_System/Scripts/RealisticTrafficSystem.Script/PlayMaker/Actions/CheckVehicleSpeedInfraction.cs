/*
 * Reports driving too slowly: sends the infraction event once when the vehicle is slower than half
 * the road speed. The check applies only when the road speed is at least minRoadSpeed and finite,
 * and the vehicle is at least minVehicleSpeed. Every frame that misses a condition rearms
 * _reportedAvailable, so each slow stretch reports once.
 */
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Autodrive;
using TellaDor.PlayMaker;
using Zenject;

namespace TellaDor.PlayMaker.Actions {
    [Tooltip("Gets feedback when vehicle is traveling below a certain speed")]
    [ActionCategory("Infractions")]
    public class CheckVehicleSpeedInfraction : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [Tooltip("Vehicle speed.")]
        public FsmFloat vehicleSpeed;
        [Tooltip("Road speed.")]
        public FsmFloat roadSpeed;
        [Tooltip("Minimum vehicle speed to consider infringement.")]
        public float minVehicleSpeed;
        [Tooltip("Minimum road speed to consider infringement.")]
        public float minRoadSpeed;
        [RequiredField]
        [Tooltip("The event to send when there is a infraction.")]
        public FsmEvent sendInfractionEvent;

        /// <summary>
        /// Latch allowing one event per slow stretch; Awake arms it.
        /// </summary>
        bool _reportedAvailable;

        public override void Awake() {
            _reportedAvailable = true;
        }

        public override void OnEnter() {
            base.OnEnter();
        }

        public override void OnUpdate() {
            // Roads below minRoadSpeed, or with infinite speed, are not judged.
            if (roadSpeed.Value < minRoadSpeed || double.IsInfinity(roadSpeed.Value)) {
                _reportedAvailable = true;
                return;
            }
            // Very slow vehicles, such as stopped ones, are not reported.
            if (vehicleSpeed.Value < minVehicleSpeed) {
                _reportedAvailable = true;
                return;
            }
            // Road speed 80 gives a threshold of 40: at 30 km/h (above minVehicleSpeed) an
            // infraction is reported, at 45 it is not.
            if (vehicleSpeed.Value >= GetHalfRoadSpeed()) {
                _reportedAvailable = true;
                return;
            }

            ReportInfringement();
        }

        private float GetHalfRoadSpeed() {
            return roadSpeed.Value / 2;
        }

        public override void OnExit() {
            base.OnExit();
        }

        private void ReportInfringement() {
            if (_reportedAvailable) {
                this.Fsm.Event(eventTarget, sendInfractionEvent);
                _reportedAvailable = false;
            }
        }
    }
}
