/*
 * Judges a stop sign: the driver must bring speed within tolerance of zero before the stop's
 * status becomes Doing. The perception controller comes from the vehicle-ready subscription.
 * CheckStop runs on entry and, only if everyFrame is set, each frame; otherwise the state finishes
 * after one check. stopSuccess carries the "has stopped" fact across frames for the current stop.
 */
using Mathf = UnityEngine.Mathf;
using Zenject;
using HutongGames.PlayMaker;
using Perception; using Stimulus = Perception.Stimulus;
using TellaDor.PlayMaker;
using TellaDor.Autodrive;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Traffic Infractions")]
    [Tooltip("Gets feedback when exists a stop")]
    public class DoStop : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [RequiredField]
        [Tooltip("The event to send when exists infraction.")]
        public FsmEvent sendInfractionEvent;
        [RequiredField]
        [Tooltip("The event to send when there is a correct stop.")]
        public FsmEvent sendContinueEvent;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;
        [RequiredField]
        [Tooltip("Current vehicle speed.")]
        public FsmFloat speed;
        [Tooltip("Tolerance for the Equal to 0 (speed in m/s).")]
        public float tolerance = 0.27f;
        bool stopSuccess;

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

        public override void Reset() {
            // Default of -1 on Reset.
            speed = -1f;
        }

        public override void OnEnter() {
            base.OnEnter();
            // Cleared on each entry so a stop made at an earlier sign doesn't carry over.
            stopSuccess = false;
            CheckStop();
            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            CheckStop();
        }

        void CheckStop() {
            // No perception yet, or no stop ahead: continue at once.
            if (ObjectUtil.IsNull(vehiclePerception) || !vehiclePerception.HasStop) {
                Fsm.Event(eventTarget, sendContinueEvent);
                return;
            }

            // Sticky: once the vehicle stopped in this state, stopSuccess stays true even after it
            // moves off.
            if (Mathf.Abs(speed.Value) <= tolerance) {
                stopSuccess = true;
            }

            // During Doing the verdict is sent each frame: continue if a stop was recorded,
            // otherwise infraction. Finished always continues; other statuses send nothing.
            if (vehiclePerception.CurrentStopStatus == 
                Stimulus.PrioritySignalStimulus.IntersectionStatus.Doing) {
                if (stopSuccess) {
                    Fsm.Event(eventTarget, sendContinueEvent);
                    return;
                }
                Fsm.Event(eventTarget, sendInfractionEvent);
            }
            else if (vehiclePerception.CurrentStopStatus == 
                     Stimulus.PrioritySignalStimulus.IntersectionStatus.Finished) {
                Fsm.Event(eventTarget, sendContinueEvent);
            }
        }
    }
}
