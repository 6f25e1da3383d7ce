/*
 * Feeds global velocity and RPM parameters, each normalised against the vehicle's own maxima. It
 * also holds a reverse sound while the gearbox reports the gear set in ReverseGear. Components are
 * cached in the vehicle-ready callback, which must run before updates use them. The reverse handle
 * doubles as the playing flag: null means the sound has not been started.
 */
using DataBus;
using FileUtilities;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MotorAudioManager : BaseAudioManager
    {
        /// <summary>
        /// Gear number that counts as reverse; it is a public field, so it is set per instance in
        /// the inspector.
        /// </summary>
        public int ReverseGear;
        
        [Inject]
        private IVehicleService _vehicleService;
        
        private IVehicle _vehicle;
        private IGearbox _gearboxController;
        private IEngine _engine;
        private IStaticInfo _staticInfo;
        
        private PlayingAudioId _backwards;
        private GameObject _model3D;
        
        protected override void InitManager()
        {
            base.InitManager();
            _vehicleService.SubscribeVehicleReady(OnServiceReady);
        }

        private void OnServiceReady()
        {
            _vehicle = _vehicleService.MainVehicle.Dynamics;
            _model3D = _vehicleService.MainVehicle.Model3D;
            _engine = _vehicle.GetInteriorComponent<IEngine>();
            _staticInfo = _vehicle.GetInteriorComponent<IStaticInfo>();
            _gearboxController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
        }
        
        protected override void UpdateManager()
        {
            // Example: 30 km/h with a MaxSpeed of 120 gives 0.25. Abs makes reverse speed count
            // the same as forward speed.
            globalAudioService.SetValue(AudioConstants.Parameters.Velocity, MathUtils.Scale(Mathf.Abs(_vehicle.VehicleRigidbody.SpeedInKilometersPerHour()), 0, _staticInfo.MaxSpeed, 0, 1));
            // Example: 2000 RPM with a MaxRpm of 4000 gives 0.5.
            globalAudioService.SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(_engine.Rpm(), 0, _engine.MaxRpm, 0, 1));
            
            if (_gearboxController.Gear() == ReverseGear)
            {
                // Starts the reverse sound only once per stay in reverse; later frames find the
                // handle already set.
                if (ObjectUtil.IsNull(_backwards))
                {
                    _backwards = PlayEvent(AudioConstants.Event.Reverse_On.Name, _model3D);
                }
            }
            else
            {
                StopEvent(ref _backwards);
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _backwards);

            base.FinalizeManager();
        }
    }
}
