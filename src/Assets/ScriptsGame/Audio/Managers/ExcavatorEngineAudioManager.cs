/*
 * Drives the excavator engine sounds every frame from the engine and ignition key found once the
 * vehicle is ready. It feeds normalized RPM to the audio, plays start and stop one-shots when the
 * engine state changes, and holds a cranking sound while the key is at Ignite and the engine is
 * not yet running.
 */
using TellaDor.Services.Audio;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorEngineAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;
        private IIgnitionController _ignitionKey;
        private IEngine _engine;
        private PlayingAudioId _currentEvent;
        bool isIgniting;
        /// <summary>
        /// Starts true, so an engine already running on the first update plays Motor_On once.
        /// </summary>
        private bool _wasStopped = true;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _currentEvent);
        }

        protected override void UpdateManager()
        {
            // RPM is mapped from 0..MaxRpm to 0..1; for example, 1500 of 3000 gives 0.5.
            float rpm = MathUtils.Scale(_engine.Rpm(), 0, _engine.MaxRpm, 0f, 1f);
            SetValue(AudioConstants.Parameters.Rpm, rpm);

            if (_engine.IsWorking())
            {
                if (_wasStopped)
                    PlayEvent(AudioConstants.Event.Motor_On, _vehicleService.MainVehicle.Model3D);
                _wasStopped = false;
            }
            else
            {
                if (!_wasStopped)
                    PlayEvent(AudioConstants.Event.Motor_Off, _vehicleService.MainVehicle.Model3D);
                _wasStopped = true;
            }

            // The cranking sound starts once per ignite attempt and stops as soon as the key
            // leaves Ignite or the engine starts running.
            if (_ignitionKey.KeyStatus == IgnitionState.Ignite && !_engine.IsWorking())
            {
                if (!isIgniting)
                {
                    _currentEvent = PlayEvent(AudioConstants.Event.Motor_In, _vehicleService.MainVehicle.Model3D);
                    isIgniting = true;
                }
            }
            else
            {
                StopEvent(_currentEvent, true);
                isIgniting = false;
            }
        }

        private void OnVehicleReady()
        {
            _ignitionKey = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }
    }
}
