/*
 * Plays a gear sound on the main vehicle when a manual gearbox moves to any gear other than 0
 * while the engine works and the clutch pedal is below 0.2. The engine, gearbox and input are
 * cached only after the vehicle service reports the vehicle ready. UpdateManager compares the
 * current gear with the gear stored at the end of the previous frame, so the sound fires only on
 * the frame of the change.
 */
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class VehicleWrongGearAudioManager : BaseAudioManager
    {
        public AudioID WrongGearAudioId = AudioConstants.Event.Gear;

        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        [Inject]
        private IConfiguration config;

        private VehicleDynamics.IVehicle vehicle;
        private VehicleDynamics.IEngine engine;
        private VehicleDynamics.IGearbox gearbox;
        private VehicleDynamics.IVehicleInput input;
        /// <summary>
        /// The gear seen last frame. It is updated every frame, even while the engine is off or the
        /// gearbox is automatic, so a change made then is never reported afterwards.
        /// </summary>
        private int gear;

        private PlayingAudioId WrongGearAudio;

        private bool ready;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(onServiceReady);
            initialized = true;
            base.InitManager();
        }

        private void onServiceReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<VehicleDynamics.IEngine>();
            gearbox = vehicle.GetInteriorComponent<VehicleDynamics.IGearbox>();
            input = vehicle.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
        }

        protected override void UpdateManager()
        {

            if (engine.IsWorking() && gearbox.IsManual())
            {
                if (gearbox.Gear() != gear && gearbox.Gear() != 0)
                {
                    // A clutch value of exactly 0.2 meets neither comparison.
                    if (input.ClutchPedal() < 0.2f)
                    {
                        //Wrong Gear sound 
                        WrongGearAudio = PlayEvent(WrongGearAudioId, vehicleService.MainVehicle.Model3D);
                    }

                    if (input.ClutchPedal() > 0.2f)
                    {
                        ready = true;
                    }
                }
            }
            else
            {
                ready = false;
            }

            gear = gearbox.Gear();
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref WrongGearAudio);
        }
    }
}
