/*
 * Keeps one of two interior sounds going for the main vehicle, chosen by whether the engine is
 * working. The engine reference is cached only after the vehicle service reports the vehicle
 * ready, and UpdateManager reads it every frame. Each branch stops the opposite event and starts
 * its own only when its field is null, so a switch happens once per change of engine state rather
 * than every frame.
 */
using TellaDor;
using TellaDor.Services.Audio;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class VehicleInteriorAudioManager : BaseAudioManager
    {
        private AudioID interiorOnEvent = AudioConstants.Event.Interior_On;
        private AudioID interiorOffEvent = AudioConstants.Event.Interior_Off;

        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        private VehicleDynamics.IVehicle vehicleQuery;
        private VehicleDynamics.IEngine engine;

        protected override void InitManager()
        {
            base.InitManager();
            vehicleService.SubscribeVehicleReady(onServiceReady);
        }

        private void onServiceReady()
        {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            engine = vehicleQuery.GetInteriorComponent<VehicleDynamics.IEngine>();
        }

        private PlayingAudioId _interiorOnEvent;
        private PlayingAudioId _interiorOffEvent;

        protected override void UpdateManager()
        {
            if (engine.IsWorking())
            {
                // Stop offaudio
                if (ObjectUtil.IsNotNull(_interiorOffEvent))
                {
                    StopEvent(_interiorOffEvent, true);
                    _interiorOffEvent = null;
                }

                // ON audio
                if(ObjectUtil.IsNull(_interiorOnEvent))
                {
                    _interiorOnEvent = PlayEvent(interiorOnEvent, vehicleService.MainVehicle.Model3D);
                }
            }
            else
            {
                // Stop on audio
                if (ObjectUtil.IsNotNull(_interiorOnEvent))
                {
                    StopEvent(_interiorOnEvent,true);
                    _interiorOnEvent = null;
                }

                if (ObjectUtil.IsNull(_interiorOffEvent))
                {
                    // Unlike the on event, the off event is played on this manager's own
                    // GameObject rather than on the vehicle model.
                    _interiorOffEvent = PlayEvent(interiorOffEvent, gameObject);
                }
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _interiorOnEvent);
        }
    }
}
