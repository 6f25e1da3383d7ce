/*
 * Signals an upcoming red or yellow traffic light: sends sendEvent when perception reports a light
 * of either colour with status NotExecuting. The perception controller comes from the
 * vehicle-ready subscription. The check runs on entry and, only with everyFrame, every frame
 * after; otherwise the state finishes at once.
 */
using Zenject;
using HutongGames.PlayMaker;
using Perception; using Stimulus = Perception.Stimulus;
using TellaDor.PlayMaker;
using TellaDor.Autodrive;
using DevelopersHub.RealisticTrafficSystem;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Traffic Infractions")]
    [Tooltip("Gets feedback when exists a red or yellow traffic light")]
    public class HasRedTrafficLight : FsmStateAction {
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

        /// <summary>
        /// Reset clears the targets and turns everyFrame off.
        /// </summary>
        public override void Reset() {
            eventTarget = null;
            sendEvent = null;
            everyFrame = false;
        }

        public override void OnEnter() {
            base.OnEnter();
            CheckTrafficLight();
            // Without everyFrame only the single check in OnEnter runs, so a light perceived later
            // is missed.
            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            CheckTrafficLight();
        }

        void CheckTrafficLight() {
            if(ObjectUtil.IsNotNull(vehiclePerception) && vehiclePerception.HasTrafficLight) {
                // Green or any other colour never triggers, and neither does a light whose status
                // is past NotExecuting.
                if (vehiclePerception.TrafficLightColor == TSTrafficLight.LightType.Red ||
                    vehiclePerception.TrafficLightColor == TSTrafficLight.LightType.Yellow) {

                    if (vehiclePerception.CurrentTrafficLightStatus == 
                        Stimulus.PrioritySignalStimulus.IntersectionStatus.NotExecuting) {
                        Fsm.Event(eventTarget, sendEvent);
                    }
                }
            }
        }
    }
}
