using TellaDor.Configuration;
// using TellaDor.Core.Utils; (ObjectUtil is global here; a TellaDor.Core namespace would hide Core.CullingSystem from TellaDor.Services)
using TellaDor.EventsManager;
using TellaDor.Services.Audio;
using UnityEngine;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// Plays different array of sounds when the driver moves the shovel arm along with the shovel.
    /// </summary>
    class WheelLoaderShovelAudioManager : BaseAudioManager
    {
        private float _inactivityOffset = 0.1f;

        [Inject]
        private VehicleDynamics.IVehicleService _vehicleService;

        WheelLoaderControl _controller;
        VehicleDynamics.IEngine _engine;
        SandContainer _sandContainer;
        float _lastVariationTime;


        PlayingAudioId _currentArmEvent;
        bool _armIsPlaying;
        PlayingAudioId _currentShovelEvent;
        bool _shovelIsPlaying;
        bool _earthShovelPlaying;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnServiceReady);
        }

        private void OnServiceReady()
        {
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<WheelLoaderControl>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();

            if (ObjectUtil.IsNull(_controller)) return;

            // base.InitManager only runs once the vehicle is ready, and only if it has a
            // WheelLoaderControl.
            base.InitManager();
        }
        protected override void UpdateManager()
        {
            GameObject vehicle3D = _vehicleService.MainVehicle.Model3D;
            if (_engine.IsWorking())
            {
                // ARM AUDIO PLAY & STOP
                if (_controller.boomInput != 0)
                {
                    // The direction is chosen only when the loop starts: positive boomInput pulls,
                    // negative pushes. Reversing without passing through zero keeps the first
                    // direction's event.
                    if (!_armIsPlaying)
                    {
                        // We are stoping it by force, but this way we can avoid a sudden stop or break of the move shovel audio.
                        if (ObjectUtil.IsNotNull(_currentArmEvent))
                        {
                            StopEvent(_currentArmEvent, true);
                        }

                        // The arm loop is tracked in _currentArmEvent so the release branch below
                        // can stop it.
                        _currentArmEvent = PlayEvent(_controller.boomInput > 0 ? AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On, vehicle3D);
                        _armIsPlaying = true;
                    }

                }
                else
                {
                    // Releasing the boom input stops the loop and clears the flag so the next
                    // press starts a fresh event.
                    if (ObjectUtil.IsNotNull(_currentArmEvent))
                    {
                        StopEvent(_currentArmEvent, true);
                    }
                    _armIsPlaying = false;
                }

                // SHOVEL AUDIO PLAY & STOP
                if (_controller.bucketInput != 0)
                {
                    // The same rule applies to the bucket: positive bucketInput plays
                    // Sholve_On_Pull, negative plays Sholve_On_Push, and only when the loop
                    // starts.
                    if (!_shovelIsPlaying)
                    {
                        // We are stoping it by force, but this way we can avoid a sudden stop or break of the move shovel audio.
                        if (ObjectUtil.IsNotNull(_currentShovelEvent))
                        {
                            StopEvent(_currentShovelEvent, true);
                        }

                        _currentShovelEvent = PlayEvent(_controller.bucketInput > 0 ? AudioConstants.Event.Sholve_On_Pull : AudioConstants.Event.Sholve_On_Push, vehicle3D);
                        _shovelIsPlaying = true;
                    }
                }
                else
                {
                    // Releasing the bucket input stops the loop and rearms the start above.
                    if (ObjectUtil.IsNotNull(_currentShovelEvent))
                    {
                        StopEvent(_currentShovelEvent, true);
                    }
                    _shovelIsPlaying = false;
                }
            }
            else
            {
                // Engine off plays one shared stop sound, even if both arm and shovel were moving,
                // and both flags are cleared so it plays only once.
                if (_armIsPlaying || _shovelIsPlaying)
                {
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, vehicle3D);
                    _armIsPlaying = false;
                    _shovelIsPlaying = false;
                }
            }
        }
    }
}
