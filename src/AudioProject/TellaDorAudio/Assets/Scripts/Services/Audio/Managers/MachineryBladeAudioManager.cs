/*
 * Plays blade arm and shovel sounds on the main vehicle while its engine works. The engine and
 * blade components are fetched in the vehicle-ready callback, and UpdateManager reads them, so
 * that callback must run before any update. Each update compares the lift and tilt inputs with two
 * playing flags, so a start event fires only when an input leaves zero; the input's sign picks the
 * pull or push variant. If the engine stops while either part was playing, one shared stop event
 * plays and both flags clear.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MachineryBladeAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;
        
        private IMachineryBlade _bladeController;
        private IEngine _engine;

        /// <summary>
        /// The arm handle and flag; the flag, not the handle, decides whether a new start event may
        /// fire.
        /// </summary>
        private PlayingAudioId _currentArmEvent = default;
        private bool _armIsPlaying = false;

        private PlayingAudioId _currentShovelEvent = default;
        private bool _shovelIsPlaying = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            GameObject model3D = _vehicleService.MainVehicle.Model3D;
            
            if (_engine.IsWorking())
            {
                //Arm audio
                if (_bladeController.LiftInput != 0)
                {
                    if (!_armIsPlaying)
                    {
                        StopEvent(_currentArmEvent, true);
                        // Example: LiftInput 0.4 picks the pull event and −0.4 the push event. A
                        // sign flip that skips zero does not restart the sound, because the flag
                        // stays set.
                        _currentArmEvent = PlayEvent(_bladeController.LiftInput > 0 ? AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On, model3D);
                        _armIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentArmEvent);
                    _armIsPlaying = false;
                }
                
                //Shovel audio
                if (_bladeController.TiltInput != 0)
                {
                    if (!_shovelIsPlaying)
                    {
                        StopEvent(_currentShovelEvent, true);
                        // Same pattern as the arm. TiltInput above 0 picks the pull variant and
                        // below 0 the push variant.
                        _currentShovelEvent = PlayEvent(_bladeController.TiltInput > 0 ? AudioConstants.Event.Sholve_On_Pull : AudioConstants.Event.Sholve_On_Push, model3D);
                        _shovelIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(_currentShovelEvent, true);
                    _shovelIsPlaying = false;
                }
            }
            else if (_armIsPlaying || _shovelIsPlaying)
            {
                // Its handle is not stored, and the arm and shovel handles are left as they were.
                PlayEvent(AudioConstants.Event.SholveArm_Stop, model3D);
                _armIsPlaying = false;
                _shovelIsPlaying = false;
            }
        }
        
        private void OnVehicleReady()
        {
            _bladeController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IMachineryBlade>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }
    }
}
