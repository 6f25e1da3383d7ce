/*
 * Plays a rolling loop while the main vehicle moves faster than 0.5 km/h in either direction, and
 * a rolling-off event when it drops back. Speed is also fed as a velocity parameter scaled over
 * 0–150 km/h. The _isRolling flag makes the start and stop events fire only on transitions.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MachineryRollingAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;

        private PlayingAudioId _rollingEvent;

        private bool _isRolling = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            float speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();
            // Abs makes reversing count the same as driving forward; for example, 75 km/h
            // backwards gives 0.5.
            float speedRatio = MathUtils.Scale(Mathf.Abs(speed), 0, 150, 0, 1);

            SetValue(AudioConstants.Parameters.Velocity, speedRatio);

            if (Mathf.Abs(speed) > 0.5f)
            {
                if (!_isRolling)
                {
                    // The earth surface switch is set on the same object just before the loop is
                    // played.
                    SetSwitch(AudioConstants.Switch.Rolling_Earth, _vehicleService.MainVehicle.Model3D.gameObject);
                    _rollingEvent = PlayEvent(AudioConstants.Event.Rolling_On, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = true;
                }
            }
            else
            {
                if (_isRolling)
                {
                    StopEvent(ref _rollingEvent);
                    PlayEvent(AudioConstants.Event.Rolling_Off, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = false;
                }
            }
        }

        private void OnVehicleReady()
        {
            // Runs the base class's InitManager, which the override above does not call itself.
            base.InitManager();
        }
    }
}
