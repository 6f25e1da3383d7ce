/*
 * Posts a gear-change sound on the vehicle model in each frame where the gearbox reports a gear
 * different from the last one played, but only while the engine is running.
 */
using TellaDor.Configuration;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class GearAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IConfiguration config;

        private IVehicle vehicle;
        private IEngine engine;
        private IGearbox gearbox;
        private int gear;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(onServiceReady);
            initialized = true;
            base.InitManager();
        }

        private void onServiceReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
        }

        protected override void UpdateManager()
        {
            // With the engine off the stored gear is not updated, so a shift made then plays once
            // the engine runs again.
            if (engine.IsWorking() == false || gearbox.Gear() == gear) return;
            gear = gearbox.Gear();
            PlayEvent(AudioConstants.Event.Marcha_In, vehicleService.MainVehicle.Model3D);
        }
    }
}
