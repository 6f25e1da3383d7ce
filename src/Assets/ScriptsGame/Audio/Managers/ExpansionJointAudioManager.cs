/*
 * Plays a joint-in or joint-out sound at the vehicle model whenever the vehicle's perception
 * controller reports its expansion-joint sensor turning on or off.
 */
using TellaDor.Services.Audio;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExpansionJointAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            // Hooked only once the vehicle is ready, since the perception controller belongs to
            // the main vehicle; FinalizeManager removes the same handler.
            vehicleService.MainVehicle.PerceptionController.OnExpansionJointSensorActivated +=
                OnExpansionJointSensorActivated;
        }

        public void OnExpansionJointSensorActivated(bool activate)
        {
            PlayEvent(activate ? AudioConstants.Event.Joint_In : AudioConstants.Event.Joint_Out,
                vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager()
        {
            vehicleService.MainVehicle.PerceptionController.OnExpansionJointSensorActivated -=
                OnExpansionJointSensorActivated;
        }
    }
}
