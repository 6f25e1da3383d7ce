/*
 * Plays the excavator track loop while the engine runs and either front-axle wheel turns, and
 * posts an off event when that ends. Each frame it also sends the vehicle speed as the velocity
 * parameter, scaled so 0 to 3 km/h maps to 0 to 1.
 */
using TellaDor.Services.Audio;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorRollingAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private PlayingAudioId _rollingEvent;
        private bool _isRolling;
        private IEngine _engine;
        private IWheels _wheels;
        private int frontAxleLeftWheelIndex;
        private int frontAxleRightWheelIndex;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            _rollingEvent = null;
        }

        protected override void UpdateManager()
        {
            // The absolute speed is used, so reversing counts as well; for example, 1.5 km/h gives
            // 0.5.
            float playspeed = MathUtils.Scale(Mathf.Abs(_vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()), 0, 3, 0f, 1f);
            SetValue(AudioConstants.Parameters.Velocity, playspeed);

            if (TracksAreMoving() && _engine.IsWorking())
            {
                // _isRolling keeps the loop from being restarted every frame while the tracks keep
                // moving.
                if (_isRolling)
                    return;
                _rollingEvent = PlayEvent(AudioConstants.Event.Chains_On,
                    _vehicleService.MainVehicle.Model3D.gameObject);
                _isRolling = true;
            }
            else
            {
                if (_isRolling)
                {
                    StopEvent(ref _rollingEvent);
                    PlayEvent(AudioConstants.Event.Chains_Off, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = false;
                }
            }
        }

        private bool TracksAreMoving()
        {
            // A wheel counts as moving when its absolute angular velocity is above 0.1, in either
            // direction.
            bool leftTrackMoving = Mathf.Abs(_wheels.WheelStates()[frontAxleLeftWheelIndex].angularVelocity) > 0.1f;
            bool rightTrackMoving = Mathf.Abs(_wheels.WheelStates()[frontAxleRightWheelIndex].angularVelocity) > 0.1f;

            return leftTrackMoving || rightTrackMoving;
        }

        private void OnVehicleReady()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _wheels = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheels>();

            // The indices of the left and right wheels on axle 0 are cached once the vehicle is
            // ready.
            frontAxleLeftWheelIndex = _wheels.GetWheelIndex(0);
            frontAxleRightWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Right);
        }
    }
}
