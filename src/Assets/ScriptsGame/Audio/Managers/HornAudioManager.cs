/*
 * Maps input button id 33 to horn events at the vehicle model: pressing posts Horn_On and
 * releasing posts Horn_Off. Dependencies arrive through the injected Construct method.
 */
using TellaDor.Services.Input;
using UnityEngine;
using VehicleDynamics;
using Zenject;


namespace TellaDor.Services.Audio.Managers
{
    public class HornAudioManager : BaseAudioManager
    {
        private IVehicleService _vehicleService;
        private IInputService _inputService;
        private PlayingAudioId _horn;

        [Inject]
        public void Construct(IVehicleService vehicleService, IInputService inputService)
        {
            _vehicleService = vehicleService;
            _inputService = inputService;
        }
        
        
        protected override void InitManager()
        {
            // With no input service, no button handlers are subscribed.
            if (ObjectUtil.IsNull(_inputService))
                return;

            _inputService.SubscribeButtonPressed(HornActive, 33);
            _inputService.SubscribeButtonReleased(HornInactive, 33);
        }

        private void HornActive(InputEventData obj)
        {
            // Events are posted by name; the handle is overwritten on release, so it holds
            // whichever of the two events was posted last.
            _horn = PlayEvent(AudioConstants.Event.Horn_On.Name, _vehicleService.MainVehicle.Model3D);
        }

        private void HornInactive(InputEventData obj)
        {
            _horn = PlayEvent(AudioConstants.Event.Horn_Off.Name, _vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager()
        {
            // The handlers are unsubscribed with the same button id used in InitManager, before
            // the base teardown runs.
            StopEvent(ref _horn);
            _inputService.UnsubscribeButtonPressed(HornActive, 33);
            _inputService.UnsubscribeButtonReleased(HornInactive, 33);
            base.FinalizeManager();
        }
    }
}
