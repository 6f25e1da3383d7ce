/*
 * Plays the seat-belt warning. Dependencies come through the injected Construct method.
 * InitManager caches the engine and speed sensor and subscribes to writes of the Belt key. Each
 * write starts Belt_On once when the belt value is false, the engine is working and the speed is
 * above the threshold; any other write stops it. Because only writes trigger the check, a speed
 * change on its own neither starts nor stops the sound.
 */
using VehicleDynamics;
using VehicleDynamics.Sensor;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BeltAudioManager : BaseAudioManager
    {
        private IVehicleService _vehicleService;
        private PlayingAudioId _beltAudioId;
        private IEngine _engine;
        private IDataBusService _databusService;
        private ISensorController _sensor;

        /// <summary>
        /// Threshold in km/h; the speed must be strictly greater.
        /// </summary>
        [SerializeField] private float _minSpeedToStartAudio = .25f;
        
        [Inject]
        public void Construct(IVehicleService vehicleService, IDataBusService dataBusService)
        {
            _vehicleService = vehicleService;
            _databusService = dataBusService;
        }

        protected override void InitManager()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _sensor = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            _databusService.SubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
        }

        private void HandleBelt(DataBusObject beltState)
        {
            // The value must box a bool. Example: belt false, engine running and 0.3 km/h plays
            // the sound; the same write at 0.2 km/h stops it.
            if (!(bool) beltState.Value && _engine.IsWorking() && (_sensor.SpeedInKmPerHour >(_minSpeedToStartAudio)))
            {
                if (_beltAudioId == null)
                {
                    _beltAudioId = PlayEvent(AudioConstants.Event.Belt_On, _vehicleService.MainVehicle.Model3D);
                }
            }
            else
            {
                // Nulling the id lets a later write start the sound again.
                StopEvent(ref _beltAudioId);
            }
        }
        

        protected override void FinalizeManager()
        {
            _databusService.UnsubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
            StopEvent(ref _beltAudioId);
            base.FinalizeManager();
        }
        
        /// <summary>
        /// Three-way helper: a positive signal starts positiveEvent, a negative one starts
        /// negativeEvent, and zero stops. While an id is held the sign is not re-checked, so a 1
        /// followed by a -1 keeps the positive event playing.
        /// </summary>
        private void CheackSignal(ref PlayingAudioId playingAudioId, float normalizedSignal, string positiveEvent, string negativeEvent, GameObject soundSource)
        {
            if (normalizedSignal > 0)
            {
                if (playingAudioId == null)
                {
                    playingAudioId = PlayEvent(positiveEvent, soundSource);
                }
            }
            else if (normalizedSignal < 0)
            {
                if (playingAudioId == null)
                {
                    playingAudioId = PlayEvent(negativeEvent, soundSource);
                }
            }
            else
            {
                StopEvent(ref playingAudioId);
            }
        }
    }
}
