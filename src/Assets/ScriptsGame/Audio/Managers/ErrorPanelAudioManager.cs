/*
 * Plays a dashboard error sound when the data bus reports an engine failure or an out-of-fuel
 * breakdown. The engine is looked up once the vehicle is ready. Each Breakdown write on the bus
 * recomputes both failure flags from that one message before deciding whether to play.
 */
using TellaDor.Services.Audio;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ErrorPanelAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] protected IDataBusService databus;

        private IVehicle vehicle;
        private IEngine engine;
        private bool _isMotorFailure;
        private bool _isFuelFailure;
        private int _keyState = -1;
        private PlayingAudioId Failure;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
            // The bus subscription is skipped when no data bus was injected.
            if (ObjectUtil.IsNotNull(databus))
                databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        private void OnVehicleReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (ObjectUtil.IsNotNull(Failure))
                Failure = null;
        
            // Both flags are reset on every message, so only the breakdown in the current write
            // counts; a later message for another Id clears the earlier failure.
            _isFuelFailure = _isMotorFailure = false;
            
            if (dataBusObject.Value is Breakdown brkdown)
            {
                var isBreakDown = brkdown.IsBrokenDown;

                if (brkdown.Id == Id.EngineFailure)
                    _isMotorFailure = isBreakDown;
                else if (brkdown.Id == Id.NoFuel)
                    _isFuelFailure = isBreakDown;

                // The sound plays while the engine runs, or with the engine stopped when _keyState
                // is 0, and only when no error event handle is held.
                if (engine.IsWorking() || (_keyState == 0 && !engine.IsWorking()))
                    if (_isMotorFailure || _isFuelFailure)
                    {
                        if (ObjectUtil.IsNull(Failure))
                            Failure = PlayEvent(AudioConstants.Event.Piloto_Error, vehicleService.MainVehicle.Model3D);
                    }
            }
        }

        protected override void FinalizeManager()
        {
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            StopEvent(ref Failure);
        }
    }
}
