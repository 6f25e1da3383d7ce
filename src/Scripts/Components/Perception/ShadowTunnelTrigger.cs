/*
 * Tracks whether the logic camera is inside a shadow tunnel by flipping a flag each time a
 * registered collider enters this trigger. A static map, shared by all triggers and filled once,
 * links the main camera's collider to its perception controller. When the vehicle service reports
 * a completed spawn after an entry, that controller is forced out of the tunnel and the flag is
 * reset. When no entry matches, the shadow distance recorded at injection is restored instead.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Perception
{
    public class ShadowTunnelTrigger : MonoBehaviour
    {
        /// <summary>
        /// Starts true, and each qualifying entry flips it, so two entries give false and then
        /// true.
        /// </summary>
        private bool isOut = true;

        [Inject] private IVehicleService _vehicleService;
        [Inject] private IEnvironmentService _environmentService;

        private IAWSCameraService _cameraService;

        /// <summary>
        /// Static, so the first InitializeInScene fills it for every trigger and the OnDestroy of
        /// any trigger empties it for all of them.
        /// </summary>
        private static System.Collections.Generic.Dictionary<Collider, global::Perception.BasePerceptionController> _dict;
        private IAWSPIPOCameraService _pipoCameraService;

        private Collider _col;
        /// <summary>
        /// When set, any collider that enters counts, not just the registered one.
        /// </summary>
        private bool isPIVehicle = false;

        private float shadowDistance;

        [Inject]
        private void OnInjections()
        {
            shadowDistance = QualitySettings.shadowDistance;
            _vehicleService.OnCompletedSpawn += _vehicleService_OnCompletedSpawn;
        }

        private void _vehicleService_OnCompletedSpawn()
        {
            // Nothing to do until a collider has entered and the map exists.
            if(ObjectUtil.IsNull(_col) || _dict == null)
                return;

            //Actualmente el Dictionay tiene un maximo de 1 camara Shadowtunel (se mantiene en caso de múltiple)
            foreach (var collection in _dict) {
                // With the PI flag set, the first map entry matches whatever collider was saved.
                if (collection.Key == _col || isPIVehicle) { // vehiculo PD o PI
                    collection.Value.OnTunnel(true);
                    isOut = true;
                    _col = null;
                    return;
                }
            }

            _col = null;
            QualitySettings.shadowDistance = shadowDistance;

            return;
        }

        //Injection para el la camara MainLogyc, registra su Collider y PerceptionController
        public void InitializeInScene(IAWSCameraService cameraService)
        {
            //Añadiendo la posibilidad que despues haya multiples
            if (_dict == null) {
                // Only the first call registers; later calls leave the existing map and service
                // unchanged.
                _cameraService = cameraService;
                _dict = new System.Collections.Generic.Dictionary<Collider, global::Perception.BasePerceptionController>();

                Collider col = _cameraService.MainCamera.GetComponent<LogicCamera>().CameraCollider;
                global::Perception.BasePerceptionController pcontrol = _cameraService.MainCamera.GetComponent<LogicCamera>().PerceptionController;
                _dict.Add(col, pcontrol);
            }
        }

        public void InitializeInScene(IAWSPIPOCameraService cameraService, IVehicleService vehicleService, IEnvironmentService environmentService)
        {
            // The argument is cast to IAWSCameraService, so it must implement that interface or
            // the cast throws.
            this.InitializeInScene((IAWSCameraService)cameraService);
            this._vehicleService = vehicleService;
            // Replaces the injected vehicle service and subscribes the spawn handler to the
            // service passed in.
            this._vehicleService.OnCompletedSpawn += _vehicleService_OnCompletedSpawn;
            this.isPIVehicle = true;
        }

        public void OnDestroy()
        {
            if (_dict != null) {
                // Unsubscribing and clearing happen only while the shared map exists.
                if (ObjectUtil.IsNotNull(_vehicleService))
                    _vehicleService.OnCompletedSpawn -= _vehicleService_OnCompletedSpawn;

                _dict.Clear();
                _dict = null;
            }
            // Restores the shadow distance recorded when injection ran.
            QualitySettings.shadowDistance = shadowDistance;
        }

        //Detectar Camara MainLogyc para informar si está fuera o dentro de un shadownTunel
        void OnTriggerEnter(Collider c)
        {
            if (_dict == null)
                return;
            //Actualmente el Dictionay tiene un maximo de 1 camara Shadowtunel (se mantiene en caso de múltiple)
            foreach (var collection in _dict) {
                if (collection.Key == c || isPIVehicle) { // vehiculo PD
                    isOut = !isOut;
                    // The collider is kept so the next completed spawn can force an exit from the
                    // tunnel.
                    _col = c;
                    return;
                }
            }
        }
    }
}
