/*
 * Tracks the pickup's engine with three held events. A start sound is kept while the engine works,
 * and a stop sound plays when a working engine stops. A cranking sound plays while the key is at
 * Ignite and no start sound is active. Each handle doubles as its own playing flag. Components
 * come from the vehicle-ready callback, which must run before updates. An RPM parameter is fed
 * over a 0–5000 range.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class PickupIgnitionAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;
        
        private IVehicle vehicleQuery;
        private IEngine engine;
        private IIgnitionController ignitionController;

        private PlayingAudioId IgnitionIn;
        private PlayingAudioId IgnitionOn;
        private PlayingAudioId IgnitionOff;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            engine = vehicleQuery.GetInteriorComponent<IEngine>();
            ignitionController = vehicleQuery.GetInteriorComponent<IIgnitionController>();
        }
        
        protected override void UpdateManager()
        {
            // Example: 2500 RPM gives 0.5.
            SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(engine.Rpm(), 0, 5000, 0, 1));
            
            if (engine.IsWorking())
            {
                // A working engine cuts any stop sound that is still held.
                StopEvent(ref IgnitionOff);
                if (IgnitionOn.IsNull())
                {
                    IgnitionOn = PlayEvent(AudioConstants.Event.Motor_On, vehicleService.MainVehicle.Model3D);
                }
            }
            else if (IgnitionOn.IsNotNull())
            {
                if (IgnitionOff.IsNull())
                {
                    IgnitionOff = PlayEvent(AudioConstants.Event.Motor_Off, vehicleService.MainVehicle.Model3D);
                }
                StopEvent(ref IgnitionOn);
            }

            // Cranking lasts only until the start sound exists, so it hands over to the start
            // event.
            if (ignitionController.Status == IgnitionState.Ignite && IgnitionOn.IsNull())
            {
                if (IgnitionIn.IsNull())
                {
                    IgnitionIn = PlayEvent(AudioConstants.Event.Motor_In, vehicleService.MainVehicle.Model3D);
                }
            }
            else
            {
                StopEvent(ref IgnitionIn);    
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref IgnitionOn);
            StopEvent(ref IgnitionIn);
        }
    }
}
