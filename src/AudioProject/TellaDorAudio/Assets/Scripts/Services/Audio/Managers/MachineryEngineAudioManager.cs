/*
 * Drives the engine sound of the main vehicle. Each update feeds a normalised RPM parameter and
 * plays one-shot start and stop events when the engine's working state changes. It also holds a
 * cranking event while the ignition key is at Ignite and the engine is not yet working. The engine
 * and ignition come from the vehicle-ready callback, which must run before updates. Only the
 * cranking event's handle is kept, so finalisation stops just that one.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    internal class MachineryEngineAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;

        private IEngine _engine;
        private IIgnitionController _ignition;

        private PlayingAudioId _currentEvent;
        private bool isIgniting = false;
        /// <summary>
        /// Starts as true, so an engine that already works on the first update plays the start
        /// event once.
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
            // Maps 0–3000 RPM onto 0–1; for example, 1500 RPM gives 0.5.
            float rpm = MathUtils.Scale(_engine.Rpm(), 0, 3000, 0, 1);
            SetValue(AudioConstants.Parameters.Rpm, rpm);

            if (_engine.IsWorking())
            {
                if (_wasStopped)
                {
                    PlayEvent(AudioConstants.Event.Motor_On, _vehicleService.MainVehicle.Model3D);
                }

                _wasStopped = false;
            }
            else
            {
                if (!_wasStopped)
                {
                    PlayEvent(AudioConstants.Event.Motor_Off, _vehicleService.MainVehicle.Model3D);
                }
                
                _wasStopped = true;
            }

            // Once the engine works this condition fails and the cranking event stops, which hands
            // over to the start event played above.
            if (_ignition.KeyStatus == IgnitionState.Ignite && !_engine.IsWorking())
            {
                if (!isIgniting)
                {
                    _currentEvent = PlayEvent(AudioConstants.Event.Motor_In, _vehicleService.MainVehicle.Model3D);
                    isIgniting = true;
                }
            }
            else
            {
                StopEvent(ref _currentEvent);
                isIgniting = false;
            }
        }

        private void OnVehicleReady()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _ignition = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        }
    }
}
