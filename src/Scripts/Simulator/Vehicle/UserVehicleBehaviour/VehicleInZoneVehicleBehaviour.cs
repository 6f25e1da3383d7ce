/*
 * Reports when the main vehicle drives under a no-weather roof. Once both the vehicle and the
 * environment service are ready, it points an optional RaycastUnderRoof at the vehicle model, runs
 * its coroutine on this MonoBehaviour, and passes each change to VehicleEnterInZone.Fire. Spawning
 * pauses the raycaster, and Dispose stops both the loop and the coroutine.
 */
using System.Collections;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using Range = UnityEngine.RangeAttribute;

namespace TellaDor.Vehicles
{
    public class VehicleInZoneVehicleBehaviour : BaseUserVehicleBehaviour
    {
        VehicleEnterInZone _vehicleEnterInZone;
        IVehicleService _vehicleService;
        IEnvironmentService _environmentService;

        IEnumerator _rayCastForCeiling;
        bool _isStarted;
        bool _inside;
        private Transform _modelTransform;
        private WaitForSecondsRealtime _waitForSeconds;
        private RaycastHit[] _results;

        /// <summary>
        /// Copied to the raycaster when it starts; later edits are not passed on.
        /// </summary>
        [@Range(1f, 5f)] public float RaycastIntervalInSeconds = 1f;

        RaycastUnderRoof _raycaster;

        [Inject]
        void Construct(IVehicleService vehicleService, IEnvironmentService environmentService, VehicleEnterInZone vehicleEnterInZone, 
            [InjectOptional] RaycastUnderRoof raycastUnderRoof)
        {
            _vehicleService = vehicleService;
            _environmentService = environmentService;
            _vehicleEnterInZone = vehicleEnterInZone;
            _raycaster = raycastUnderRoof;
            // Either readiness can come first: HandleVehicleReady checks whether the environment
            // is ready, and HandleEnvironmentReady checks whether the model transform exists.
            _vehicleService.SubscribeVehicleReady(HandleVehicleReady);
            _environmentService.OnServiceReady += HandleEnvironmentReady;
        }

        private void HandleEnvironmentReady(IService service)
        {
            // Unsubscribed right away, so the event triggers this handler at most once.
            _environmentService.OnServiceReady -= HandleEnvironmentReady;

            if (_raycaster == null) return;

            // Without the model nothing starts yet; HandleVehicleReady calls back here once it has
            // the transform.
            if (_modelTransform != null)
            {
                _raycaster.CasterTransform = _modelTransform;
                _raycaster.RaycastIntervalInSeconds = RaycastIntervalInSeconds;
                _raycaster.OnUnderRoof += HandleUnderRoof;
                // The enumerator is kept so Dispose can stop this exact coroutine.
                _rayCastForCeiling = _raycaster.RayCastForCeiling();
                StartCoroutine(_rayCastForCeiling);
            }
        }

        private void HandleUnderRoof(bool inside)
        {
            _vehicleEnterInZone?.Fire(inside);
        }

        private void HandleVehicleReady()
        {
            _modelTransform = _vehicleService.MainVehicle.Model3D.transform;
            if (_environmentService.IsServiceReady) HandleEnvironmentReady(_environmentService);
        }

        public override void StartSpawn()
        {
            // Paused rather than stopped, so casting resumes in EndSpawn without restarting the
            // coroutine.
            if (_raycaster != null) _raycaster.Paused = true;
        }

        public override void EndSpawn()
        {
            if (_raycaster != null) _raycaster.Paused = false;
        }

        public override void Dispose()
        {
            // Stop ends the loop on its next wake, and StopCoroutine halts it at once.
            _raycaster?.Stop();
            if (_rayCastForCeiling != null) StopCoroutine(_rayCastForCeiling);
            _raycaster = null;
        }

        void OnDrawGizmosSelected()
        {
            if (_modelTransform == null) return;
            // Draws a one-unit ray along the cast direction when the object is selected in the
            // editor.
            Gizmos.DrawRay(_modelTransform.position, _modelTransform.up);
        }
    }
}
