/*
 * Re-renders a ReflectionProbe through the culling queue rather than immediately, at a priority
 * taken from the latest distance band. A render is requested when the object becomes visible. A
 * render is forced regardless of visibility when the environment is configured or a vehicle
 * finishes spawning. Initialize subscribes to both service events and Destroy unsubscribes from
 * them, so Destroy must run for the handlers to be dropped.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace Core.CullingSystem.Behaviours {
    public class ReflectionProbeCullingBehaviour : BaseCullingBehaviour {

        [Inject]
        IEnvironmentService environmentService;

        [Inject]
        IVehicleService vehicleService;

        ReflectionProbe probe;

        /// <summary>
        /// Set by the band hooks to HIGH for the three nearest bands, MEDIUM for the two middle
        /// ones and LOW for the two farthest. It is read at the moment a render is enqueued.
        /// </summary>
        Priority currentPriority;

        protected override void Initialize() {

            probe = GetComponent<ReflectionProbe>();

            environmentService.OnEnvConfiguration += OnEnvConfiguration;

            vehicleService.OnCompletedSpawn += OnSpawnVehicle;
        }

        void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration) {

            RenderProbe(true);
        }

        void OnSpawnVehicle() {

            RenderProbe(true);
        }

        public override void SetVisibleBehaviour() {

            base.SetVisibleBehaviour();

            RenderProbe();
        }

        public override void SetVeryNearDistanceBehaviour() {

            currentPriority = Priority.HIGH;

        }

        public override void SetNearDistanceBehaviour() {

            currentPriority = Priority.HIGH;

        }

        public override void SetMidNearDistanceBehaviour() {

            currentPriority = Priority.HIGH;

        }

        public override void SetMidDistanceBehaviour() {

            currentPriority = Priority.MEDIUM;

        }

        public override void SetMidFarDistanceBehaviour() {

            currentPriority = Priority.MEDIUM;

        }

        public override void SetFarDistanceBehaviour() {

            currentPriority = Priority.LOW;

        }

        public override void SetVeryFarDistanceBehaviour() {

            currentPriority = Priority.LOW;
        }

        /// <summary>
        /// With force false, nothing is enqueued while the object is invisible. The priority passed
        /// is whatever band was last reported, and the probe renders only later, when the queue
        /// invokes the callback.
        /// </summary>
        void RenderProbe(bool force = false) {

            if (!force)

                if (!IsVisible) {

                    return;
                }

            Queue.Enqueue(this, () => {

                probe.RenderProbe();

            }, currentPriority);
        }

        public override void Destroy() {

            environmentService.OnEnvConfiguration -= OnEnvConfiguration;

            vehicleService.OnCompletedSpawn -= OnSpawnVehicle;
        }
    }
}
