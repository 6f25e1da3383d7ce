/*
 * Watches the main vehicle's snow plow and sends an infraction event when the vehicle is too fast
 * while a blade is taken to be cutting into snow. PostInject stores the services and subscribes to
 * vehicle-ready. onServiceReady then fetches the perception controller and plow component; until
 * it runs, OnUpdate returns early. Each frame OnUpdate asks IsShovelLowerThanTheSnow whether the
 * higher blade's affected height counts. If it does, CheckSpeed compares speed with a limit picked
 * by plow type. _reportedAvailable makes the event fire once per stretch of excess speed, rearming
 * when speed drops or the blade stops counting.
 */
using DevelopersHub.RealisticTrafficSystem;
using Perception;
using Mathf = UnityEngine.Mathf;
using Time = UnityEngine.Time;
using Zenject;
using HutongGames.PlayMaker;
using TellaDor.PlayMaker;
using VehicleDynamics;
using TellaDor.Autodrive;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Snowplow Infractions")]
    [Tooltip("Gets feedback when snow is removed at high speed")]
    public class CheckSpeedRemovingSnow : FsmStateAction {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        [Tooltip("Vehicle speed.")]
        public FsmFloat vehicleSpeed;
        [Tooltip("Maximum road speed.")]
        public FsmFloat maxRoadSpeed;
        [Tooltip("Maximum permissible speed percentage with respect to road speed")]
        public float roadSpeedPercentage;
        [Tooltip("Maximum permissible vehicle speed.")]
        public float maxAllowedSpeed;
        [Tooltip("Negligible Hdif.")]
        public float negligibleHDif;
        [Tooltip("Time needed to confirm that snow is not being removed.")]
        public float confirmationTime;
        [Tooltip("The event to send when there is a infraction.")]
        [RequiredField]
        public FsmEvent sendInfractionEvent;

        IVehiclePerceptionController _vehiclePerception;
        IVehicleService _vehicleService;
        IEnvironmentComponents _environmentComponents;
        ISnowPlow _snowPlow;
        /// <summary>
        /// One-shot latch: true means the next over-speed frame may send the event; cleared after
        /// sending and set again once the condition ends.
        /// </summary>
        bool _reportedAvailable;
        /// <summary>
        /// Remembers that a blade had a positive height, so the drop back to zero can be detected
        /// once.
        /// </summary>
        bool _saveAffectedHeight;
        /// <summary>
        /// Start of the confirmation window: the time of the last drop of blade height to zero, or
        /// of injection.
        /// </summary>
        float _possibleFalsePositiveTime;

        [Inject]
        public void PostInject(IVehicleService vehicleService, IEnvironmentComponents environmentComponents) {
            _vehicleService = vehicleService;
            _environmentComponents = environmentComponents;

            vehicleService.SubscribeVehicleReady(onServiceReady);
            // Starting the window here means no blade height counts during the first
            // confirmationTime seconds after injection.
            _possibleFalsePositiveTime = Time.time;
            _reportedAvailable = true;
        }

        private void onServiceReady() {
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _snowPlow = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISnowPlow>();
        }

        public override void OnEnter() {
            base.OnEnter();
        }

        public override void OnUpdate() {
            // Without a deformable surface or a plow (before onServiceReady) nothing is checked,
            // and the latch keeps its state.
            if (ObjectUtil.IsNull(_environmentComponents.DeformableSurfaceEnvironment) || ObjectUtil.IsNull(_snowPlow)) {
                return;
            }

            // Blade not counted as in the snow: rearm the latch so the next real episode can
            // report.
            if (!IsShovelLowerThanTheSnow()) {
                _reportedAvailable = true;
                return;
            }
           
            CheckSpeed();
        }

        private bool IsShovelLowerThanTheSnow() {
            // Takes the larger of the two blade heights, so either blade alone can trigger the
            // check.
            var herrightBlade = _snowPlow.LeftBlade.AffectedHeight;
            if (_snowPlow.RightBlade.AffectedHeight > herrightBlade) {
                herrightBlade = _snowPlow.RightBlade.AffectedHeight;
            }

            var deformedHeight = 0f;

            if (herrightBlade > 0) {
                _saveAffectedHeight = true;
            }

            // On the change from positive to zero or below, restart the confirmation window.
            if (_saveAffectedHeight && herrightBlade <= 0) {
                _possibleFalsePositiveTime = Time.time;
                _saveAffectedHeight = false;
            }

            // A height counts only after more than confirmationTime seconds since the last drop to
            // zero. With confirmationTime 2, a drop at t=10 and a rise at t=11, the height is
            // ignored until t passes 12 and returns false meanwhile.
            if (Time.time - _possibleFalsePositiveTime > confirmationTime) {
                deformedHeight = herrightBlade;
            }

            return deformedHeight > negligibleHDif;
        }

        public override void OnExit() {
            base.OnExit();
        }

        private void CheckSpeed() {
            if (ObjectUtil.IsNull(vehicleSpeed)) {
                return;
            }

            if(_snowPlow.Type.Equals(SnowPlowType.Plow)){
                // Plow limit is the smaller of the road-derived limit and maxAllowedSpeed, e.g.
                // min(60×0.5, 40) = 30. With no maxRoadSpeed the else branch runs and this type
                // never reports.
                if (ObjectUtil.IsNotNull(maxRoadSpeed) && (vehicleSpeed.Value > Mathf.Min(maxRoadSpeed.Value * roadSpeedPercentage, maxAllowedSpeed))) {
                    if (_reportedAvailable) {
                        this.Fsm.Event(eventTarget, sendInfractionEvent);
                        _reportedAvailable = false;
                        return;
                    }
                    
                }
                else {
                    _reportedAvailable = true;
                    return;
                }
            }
            else if (_snowPlow.Type.Equals(SnowPlowType.Wedge)) {
                // Wedge uses maxAllowedSpeed alone; plow types other than Plow and Wedge are not
                // checked.
                if (vehicleSpeed.Value > maxAllowedSpeed) {
                    if (_reportedAvailable) {
                        this.Fsm.Event(eventTarget, sendInfractionEvent);
                        _reportedAvailable = false;
                        return;
                    }
                }
                else {
                    _reportedAvailable = true;
                }
            }
        }
    }

}
