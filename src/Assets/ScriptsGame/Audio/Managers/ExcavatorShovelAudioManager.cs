/*
 * Plays excavator hydraulic sounds from the raw inputs of the vehicle's ExcavatorControl whenever
 * the ignition is neither Off nor blocked. The arm sound follows boom or stick input and the
 * shovel sound follows bucket or swing input. Each loop starts once when its input becomes
 * non-zero and stops when the input returns to zero. When power is lost while a loop is flagged as
 * playing, a single stop event is posted. Missing components are logged when the vehicle becomes
 * ready, and again on each update that needs them.
 */
using TellaDor.Services.Audio;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorShovelAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;
        private ExcavatorControl _controller;
        private IIgnitionController _ignitionController;
        private SandContainer _sandContainer;
        private float _inactivityOffset = 0.2f;
        private float _lastVariationTime;
        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying;
        private bool _earthShovelPlaying;
        private GameObject _model3D;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            // Found on the vehicle object rather than as an interior component; a missing one is
            // logged, but the method carries on so the other references are still filled.
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<ExcavatorControl>();

            if (ObjectUtil.IsNull(_controller))
            {
                Debug.LogError("ExcavatorControl component not found in Main Vehicle " +
                               _vehicleService.MainVehicle.ToString());
            }

            _ignitionController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();

            if (ObjectUtil.IsNull(_ignitionController))
            {
                Debug.LogError("IgnitionController interior component not found in Main Vehicle " +
                               _vehicleService.MainVehicle.ToString());
            }

            _model3D = _vehicleService.MainVehicle.Model3D;

            if (ObjectUtil.IsNull(_model3D))
            {
                Debug.LogError("3D Model does not exist on the Main Vehicle " +
                               _vehicleService.MainVehicle.ToString());
            }
        }

        protected override void UpdateManager()
        {
            // Without the ignition controller no power state can be judged, so each frame logs and
            // skips.
            if (ObjectUtil.IsNull(_ignitionController))
            {
                Debug.LogError("IgnitionController interior component not found in Main Vehicle");
                return;
            }

            // Any status other than Off, such as On or Ignite, counts as powered unless the
            // ignition is blocked.
            if (_ignitionController.Status != IgnitionState.Off && !_ignitionController.IsBlocked)
            {
                if (ObjectUtil.IsNull(_controller))
                {
                    Debug.LogError("ExcavatorControl component not found in Main Vehicle");
                    return;
                }

                if (_controller.boomInput != 0 || _controller.stickInput != 0)
                {
                    if (!_armIsPlaying)
                    {
                        StopEvent(ref _currentArmEvent);
                        // Positive boom input selects pull and negative selects push; stick input
                        // alone, with boom at 0, plays push.
                        _currentArmEvent = PlayEvent(_controller.boomInput > 0
                            ? AudioConstants.Event.Arm_Pull_On
                            : AudioConstants.Event.Arm_Push_On, _model3D);
                        _armIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentArmEvent);
                    _armIsPlaying = false;
                }

                if (_controller.bucketInput != 0 || _controller.swingInput != 0)
                {
                    if (!_shovelIsPlaying)
                    {
                        if (ObjectUtil.IsNotNull(_currentShovelEvent))
                            StopEvent(_currentShovelEvent, true);

                        // Only bucketInput picks the direction, so a swing-only motion has
                        // bucketInput 0 and plays the push sound.
                        _currentShovelEvent =
                            PlayEvent(
                                _controller.bucketInput > 0
                                    ? AudioConstants.Event.Sholve_On_Pull
                                    : AudioConstants.Event.Sholve_On_Push, _model3D);
                        _shovelIsPlaying = true;
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentShovelEvent))
                        StopEvent(_currentShovelEvent, true);

                    _shovelIsPlaying = false;
                }
            }
            else if (_armIsPlaying || _shovelIsPlaying)
            {
                PlayEvent(AudioConstants.Event.SholveArm_Stop, _model3D);
                _armIsPlaying = false;
                _shovelIsPlaying = false;
            }
        }
    }
}
