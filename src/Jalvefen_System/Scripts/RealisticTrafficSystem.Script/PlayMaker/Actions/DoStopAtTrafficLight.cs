/*
 * Judges a traffic light: the vehicle must stop before the crossing phase unless the light is
 * green. The perception controller comes from the vehicle-ready subscription. On entry and, only
 * if everyFrame is set, every frame, CheckGreenTrafficLight runs before CheckStop. A green light
 * therefore sends continue before CheckStop's own verdict in the same call. stopSuccess and
 * trafficLightSuccess are cleared on each entry.
 */
using Mathf = UnityEngine.Mathf;
using Zenject;
using HutongGames.PlayMaker;
using Perception; using Stimulus = Perception.Stimulus;
using DevelopersHub.RealisticTrafficSystem;
using TellaDor.Autodrive;
using TellaDor.PlayMaker;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Traffic Infractions")]
    [Tooltip("Gets feedback to do stop at a traffic light")]
    public class DoStopAtTrafficLight : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [RequiredField]
        [Tooltip("The event to send when exists infraction.")]
        public FsmEvent sendInfractionEvent;
        [RequiredField]
        [Tooltip("The event to send when there is a correct stop at a traffic light.")]
        public FsmEvent sendContinueEvent;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;
        [RequiredField]
        [Tooltip("Current vehicle speed.")]
        public FsmFloat speed;
        [Tooltip("Tolerance for the Equal to 0 (speed in m/s).")]
        public float tolerance = 0.27f;
        bool stopSuccess;
        private bool trafficLightSuccess;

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
            eventTarget = null;
            sendInfractionEvent = null;
            sendContinueEvent = null;
            everyFrame = false;
            // Reset sets speed to -1.
            speed = -1f;
        }

        public override void OnEnter() {
            base.OnEnter();
            stopSuccess = false;
            trafficLightSuccess = false;
            // Order matters: the green check runs first and can send continue before CheckStop
            // decides.
            CheckGreenTrafficLight();
            CheckStop();
            if (!everyFrame) {
                Finish();
            }
        }

        void CheckGreenTrafficLight() {
            if (ObjectUtil.IsNotNull(vehiclePerception) && 
                vehiclePerception.HasTrafficLight &&
                vehiclePerception.TrafficLightColor == TSTrafficLight.LightType.Green) {
                Fsm.Event(eventTarget, sendContinueEvent);
            }
        }

        public override void OnUpdate() {
            CheckGreenTrafficLight();
            CheckStop();           
        }

        void CheckStop() {
            // No perception yet, or no traffic light: continue at once.
            if (ObjectUtil.IsNull(vehiclePerception) || !vehiclePerception.HasTrafficLight) {
                Fsm.Event(eventTarget, sendContinueEvent);
                return;
            }

            // A stop counts only while the status is NotExecuting; once it is set here it stays
            // set for this state.
            if(vehiclePerception.CurrentTrafficLightStatus == 
               Stimulus.PrioritySignalStimulus.IntersectionStatus.NotExecuting){
                if (Mathf.Abs(speed.Value) <= tolerance) {
                    stopSuccess = true;
                }
            }
            else if (vehiclePerception.CurrentTrafficLightStatus == 
                     Stimulus.PrioritySignalStimulus.IntersectionStatus.Doing) {
                // During Doing, red or yellow always gives an infraction. With any other colour
                // the result is continue if the vehicle stopped earlier, otherwise an infraction.
                // Example: green, never stopped, gives infraction here after the green check
                // already sent continue.
                if (vehiclePerception.TrafficLightColor != TSTrafficLight.LightType.Red && 
                    vehiclePerception.TrafficLightColor != TSTrafficLight.LightType.Yellow) {
                    if (stopSuccess) {
                        Fsm.Event(eventTarget, sendContinueEvent);
                        return;
                    }
                }
                Fsm.Event(eventTarget, sendInfractionEvent);
            }
        }
    }
}
