/*
 * Plays earth scooping and dropping sounds from changes in the vehicle's cargo containers. Once
 * the vehicle is ready, each container's ratio-variation event is subscribed. A variation starts a
 * drop sound if cargo fell or a scoop sound if it rose, unless one is already playing, and it
 * records the time. Each update checks whether 0.2 s of level time has passed since the last
 * variation; if so, it plays both off events and clears the flag. Finalisation walks the same
 * array, so it expects the ready callback to have filled it.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MachinerySandAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;
        
        private ExcavatorControl _controller;
        private IIgnitionController _ignitionController;
        
        private PlayingAudioId _currentArmEvent = default;
        private bool _armIsPlaying = false;
        
        private PlayingAudioId _currentShovelEvent = default;
        private bool _shovelIsPlaying = false;
        
        private VehicleCargoContainer[] _sandContainers;
        
        /// <summary>
        /// Quiet gap, in seconds, after which the earth sound counts as finished.
        /// </summary>
        private float _inactivityOffset = 0.2f;
        private float _lastVariationTime = 0f;
        private float _lastPushingTime = 0f;

        private bool _earthShovelPlaying = false;
        private GameObject _model3D;
        private bool _sandPushing = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            foreach (VehicleCargoContainer sandContainer in _sandContainers)
            {
                sandContainer.OnRatioVariation -= OnRatioVariation;
            }
        }

        protected override void UpdateManager()
        {
            // For example, a last variation at 10.0 s ends the sound on the first update at or
            // after 10.2 s.
            if (Time.timeSinceLevelLoad - _lastVariationTime >= _inactivityOffset)
            {
                if (_earthShovelPlaying)
                {
                    // Both off events play because the flag does not record which start event was
                    // used.
                    PlayEvent(AudioConstants.Event.Drop_Earth_Off, _model3D);                          
                    PlayEvent(AudioConstants.Event.Sholve_InOut_Off, _model3D);                          
                    _earthShovelPlaying = false;
                }
            }
        }

        private void OnVehicleReady()
        {
            _sandContainers = _vehicleService.MainVehicle.GetComponentsInVehicle<VehicleCargoContainer>();
            foreach (VehicleCargoContainer sandContainer in _sandContainers)
            {
                sandContainer.OnRatioVariation += OnRatioVariation;
            }
            
            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        private void OnRatioVariation(float previouscargo, float newcargo)
        {
            if (!_earthShovelPlaying)
            {
                // Example: cargo going from 0.6 to 0.4 is a drop, and 0.4 to 0.6 is a scoop. Equal
                // values fall into the scoop branch.
                PlayEvent(previouscargo > newcargo ? AudioConstants.Event.Drop_Earth_On : AudioConstants.Event.Sholve_In_On, _vehicleService.MainVehicle.Model3D);
                _earthShovelPlaying = true;
            }
                
            // The time is recorded on every variation, so a steady stream of changes keeps the
            // sound going.
            _lastVariationTime = Time.timeSinceLevelLoad;
        }
    }
}
