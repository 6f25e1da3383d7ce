/*
 * Plays a reverse-on event when reverse is engaged with the engine working. It plays a reverse-off
 * event when reverse is left or the engine stops. _isReversing makes each event fire only on
 * transitions. Reverse means a negative gear on a manual gearbox and the R mode on an automatic
 * one. Components are cached in the vehicle-ready callback, which must run before updates.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ReverseGearAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;
        
        private IGearbox _gearbox;
        private IEngine _engine;
        
        private bool _isReversing = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            if (_engine.IsWorking())
            {
                if (IsReverseGearEngaged())
                {
                    if (!_isReversing)
                    {
                        // No handle is kept; the off event is a separate one-shot.
                        PlayEvent(AudioConstants.Event.Reverse_On, _vehicleService.MainVehicle.Model3D.gameObject);
                        _isReversing = true;
                    }
                }
                else
                {
                    if (_isReversing)
                    {
                        PlayEvent(AudioConstants.Event.Reverse_Off, _vehicleService.MainVehicle.Model3D);
                    }
                    
                    _isReversing = false;
                }
            }
            else
            {
                // If the engine stops while in reverse, the off event also plays, so every on
                // event gets a matching off event.
                if (_isReversing)
                {
                    PlayEvent(AudioConstants.Event.Reverse_Off, _vehicleService.MainVehicle.Model3D);
                }
                    
                _isReversing = false;
            }
        }

        private void OnVehicleReady()
        {
            _gearbox = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }
        
        /// <summary>
        /// Example: manual gear −1 counts as reverse and 0 does not; an automatic gearbox is judged
        /// only by its selected mode.
        /// </summary>
        private bool IsReverseGearEngaged()
        {
            if (_gearbox.IsManual())
            {
                return _gearbox.Gear() < 0;
            }
            
            return _gearbox.GetAutomaticMode() == GearboxAutomaticGear.R;
        }
    }
}
