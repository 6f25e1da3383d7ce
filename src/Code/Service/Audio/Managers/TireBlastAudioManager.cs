/*
 * Plays tire blowout sounds from the breakdown controller's events and sends the current speed to
 * the audio engine each frame. Handlers are attached when the main vehicle becomes ready and
 * detached in FinalizeManager.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class TireBlastAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        
        IBreakdownController breakdownController;
        
        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        public void OnVehicleReady()
        {
            breakdownController = vehicleService.MainVehicle.BreakdownController;

            breakdownController.OnBrokendown += FireAudio;
            breakdownController.OnRepaired += StopAudio;
        }

        protected override void UpdateManager()
        {
            // Absolute speed in km/h with no scaling, so reversing gives the same value as moving
            // forward at that speed.
            SetValue(AudioConstants.Parameters.Velocity, Mathf.Abs(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()));
        }
        
        void StopAudio(Breakdown breakdown)
        {
            // Blowout_Off plays for any repaired breakdown, whatever its id.
            PlayEvent(AudioConstants.Event.Blowout_Off, vehicleService.MainVehicle.Model3D);
        }

        void FireAudio(Breakdown breakdown)
        {
            // Only the left-tire blowout triggers the sound; other breakdowns are ignored here.
            if (breakdown.Id == Id.BlowoutLeftTire)
            {
                PlayEvent(AudioConstants.Event.Blowout, vehicleService.MainVehicle.Model3D);
            }
        }

        protected override void FinalizeManager()
        {
            breakdownController.OnBrokendown -= FireAudio;
            breakdownController.OnRepaired -= StopAudio;
        }
    }
}
