/*
 * Plays the ambient-on event on the main vehicle's model once the vehicle is ready, and the
 * ambient-off event on the same object at finalisation; it does no per-update work.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MinelandEnvironmentAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            PlayEvent(AudioConstants.Event.Amb_Off, _vehicleService.MainVehicle.Model3D);
        }

        private void OnVehicleReady()
        {
            PlayEvent(AudioConstants.Event.Amb_On, _vehicleService.MainVehicle.Model3D);
        }
    }
}
