/*
 * Reacts when colliders enter this trigger: it tells the main camera's perception controller, and
 * it calls SetOnTunnel on traffic cars. A static table, shared by every TunnelTrigger and built by
 * the first InitializeInScene call, maps the camera's LogicCamera collider to its perception
 * controller. On entry that controller gets OnTunnel(false) and the collider is remembered. The
 * next OnCompletedSpawn event from the vehicle service then calls OnTunnel(true) and forgets it.
 */
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Perception {
    public class TunnelTrigger : MonoBehaviour {

        [Inject]
        private IVehicleService _vehicleService;
        private IAWSCameraService _cameraService;
        private static Dictionary<Collider, BasePerceptionController> _dict;
        private IAWSPIPOCameraService _pipoCameraService;
        private Collider _col;

        [Inject]
        void OnInjections() {
            _vehicleService.OnCompletedSpawn += _vehicleService_OnCompletedSpawn;
        }

        private void _vehicleService_OnCompletedSpawn() {

            // Does nothing unless a camera collider has entered since the last spawn event; every
            // later path clears _col.
            if (ObjectUtil.IsNull(_col) || _dict == null) return;

            foreach (var entry in _dict) {

                if ((entry.Key) != _col) continue;

                entry.Value.OnTunnel(true);
                _col = null;
                return;

            }
            _col = null;
        }



        #region PUBLIC METHODS

        public void InitializeInScene(IAWSCameraService cameraService) {

            // Only the first call across all triggers stores the camera service and builds the
            // table; later calls ignore their argument.
            if (_dict == null) {
                _cameraService = cameraService;
                _dict = new Dictionary<Collider, BasePerceptionController>();

                var key = _cameraService.MainCamera.GetComponent<LogicCamera>().CameraCollider;
                var value = _cameraService.MainCamera.GetComponent<LogicCamera>().PerceptionController;
                _dict.Add(key, value);
            }
        }

        public void OnDestroy()
        {
            // Because _dict is static, the first trigger destroyed clears it and sets it to null
            // for every trigger.
            if (_dict != null) {
                if (ObjectUtil.IsNotNull(_vehicleService))
                {
                    _vehicleService.OnCompletedSpawn -= _vehicleService_OnCompletedSpawn;
                }

                _dict.Clear();
                _dict = null;
            }
        }

        #endregion

        void OnTriggerEnter(Collider c) {

            if (_dict != null)
            foreach (var entry in _dict) {

                if ((entry.Key) != c) continue;

                entry.Value.OnTunnel(false);
                _col = c;

                return;
            }

            var multiTag = c.GetComponent<MultiTag>();

            if (multiTag && multiTag.ContainsTag(Tags.TrafficVehicle)) {
                // The car component is searched from the collider's grandparent upward, so the
                // collider must sit at least two levels below it.
                JALTALORTrafficSimpleCar component = c.gameObject.transform.parent.parent.GetComponentInParent<JALTALORTrafficSimpleCar>();
                component.SetOnTunnel();
            }
        }
    }

}
