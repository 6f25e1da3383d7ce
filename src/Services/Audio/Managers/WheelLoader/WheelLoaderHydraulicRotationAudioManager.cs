/*
 * Plays a looping hydraulic sound on the main vehicle while the wheel loader's steering position
 * keeps changing. The controller, engine and input are cached after the vehicle service reports
 * the vehicle ready, and UpdateManager returns at once while no controller has been found. While
 * the engine works, the loop starts on the first frame the steering moves and stops once the
 * steering has stayed still for at least _inactivityOffset seconds. If the engine stops during
 * playback, a stop sound plays instead.
 */
using TellaDor.Configuration;
// using TellaDor.Core.Utils; (ObjectUtil is global here; a TellaDor.Core namespace would hide Core.CullingSystem from TellaDor.Services)
using TellaDor.EventsManager;
using TellaDor.Services.Audio;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// Plays the hydraulic rotation audio
    /// </summary>
    public class WheelLoaderHydraulicRotationAudioManager : BaseAudioManager
    {

        /// <summary>
        /// Seconds of unchanged steering, measured with Time.timeSinceLevelLoad, before the loop
        /// stops. With 0.1, steering last changed at 5.00 s stops the loop on the first frame at or
        /// after 5.10 s.
        /// </summary>
        private float _inactivityOffset = 0.1f;

        [Inject]
        private VehicleDynamics.IVehicleService _vehicleService;

        VehiclePhysics.Specialized.WheelLoaderControl _controller;
        VehicleDynamics.IEngine _engine;
        VehicleDynamics.IVehicleInput _input;

        bool _steerIsPlaying;

        float _lastSteerPosition;
        PlayingAudioId _currentEvent;

        float _lastplayTime;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnServiceReady);
        }

        private void OnServiceReady()
        {
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<VehiclePhysics.Specialized.WheelLoaderControl>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();
            _input = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
        }

        protected override void UpdateManager()
        {
            if (ObjectUtil.IsNull(_controller)) return;

            if (_engine.IsWorking())
            {
                if (SteerIsMoving())
                {
                    if (!_steerIsPlaying)
                    {
                        _currentEvent = PlayEvent(AudioConstants.Event.Sholve_On_Push, _vehicleService.MainVehicle.Model3D);

                        _steerIsPlaying = true;
                    }
                    _lastplayTime = Time.timeSinceLevelLoad;
                }
                else
                {
                    if (_steerIsPlaying && Time.timeSinceLevelLoad - _lastplayTime >= _inactivityOffset)
                    {
                        // Stop Loop
                        StopEvent(_currentEvent, true);
                        _steerIsPlaying = false;
                    }
                }
            }
            else
            {
                if (_steerIsPlaying)
                {
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, _vehicleService.MainVehicle.Model3D);
                    _steerIsPlaying = false;
                }
            }
        }

        /// <summary>
        /// Returns true only when the position differs from the previous call, and stores the new
        /// value. Each call therefore compares against the last call, which is one frame earlier
        /// only while the engine keeps working.
        /// </summary>
        private bool SteerIsMoving()
        {
            if (_controller.steeringPosition != _lastSteerPosition)
            {
                _lastSteerPosition = _controller.steeringPosition;
                return true;
            }
            else
                return false;
        }
    }
}
