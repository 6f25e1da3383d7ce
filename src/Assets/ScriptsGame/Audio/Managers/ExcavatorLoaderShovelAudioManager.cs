/*
 * Plays hydraulic sounds for a loader excavator while its engine runs, tracking two independent
 * loops: the arm (boom or arm motion) and the shovel (bucket, swing or bucket opening). Each loop
 * starts once when motion begins, picks pull or push from the input sign at that moment, and stops
 * when motion ends. If the engine stops while either loop is flagged as playing, a single stop
 * event is posted and both flags are cleared.
 */
using TellaDor.Services.Audio;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorLoaderShovelAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;
        private IExcavatorLoader _controller;
        private IEngine _engine;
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
            _controller = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavatorLoader>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();

            // The model handle is taken only when both the loader component and the engine were
            // found.
            if (ObjectUtil.IsNull(_controller) || ObjectUtil.IsNull(_engine))
                return;

            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        protected override void UpdateManager()
        {
            // With the engine off and nothing flagged as playing, a frame does nothing.
            if (_engine.IsWorking())
            {
                if (_controller.IsBoomMoving() || _controller.IsArmMoving())
                {
                    // The direction is fixed when the loop starts; reversing the input mid-motion
                    // keeps the first sound until motion stops.
                    if (!_armIsPlaying)
                    {
                        StopEvent(ref _currentArmEvent);
                        _currentArmEvent = PlayEvent(_controller.GetBoomInput() > 0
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

                if (_controller.IsBucketMoving() || _controller.IsSwingMoving() || _controller.IsBucketOpening())
                {
                    if (!_shovelIsPlaying)
                    {
                        if (ObjectUtil.IsNotNull(_currentShovelEvent))
                            StopEvent(_currentShovelEvent, true);

                        // Positive rear or front bucket input selects the pull sound; zero or
                        // negative input on both selects push.
                        _currentShovelEvent = PlayEvent(
                            _controller.GetRearBucketInput() > 0 || _controller.GetFrontBucketInput() > 0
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
