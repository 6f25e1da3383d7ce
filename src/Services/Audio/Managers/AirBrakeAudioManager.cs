/*
 * Posts an air-brake sound when the first wheel's brake torque drops by more than 1000 below the
 * highest torque seen since the last sound.
 */
using VehicleDynamics;
using UnityEngine;
using Zenject;
using VehiclePhysics;


namespace TellaDor.Services.Audio.Managers
{
    public class AirBrakeAudioManager : BaseAudioManager
    {
        [Inject] IVehicleService vehicleService;

        VehicleBase vb;

        private PlayingAudioId AirBrake;

        float maxTorque;

        protected override void InitManager()
        {
            // The cast requires the main vehicle's dynamics to be a Vehicle; the cached
            // VehicleBase is read every frame.
            vb = ((Vehicle) vehicleService.MainVehicle.Dynamics).VehicleBase;
        }

        protected override void UpdateManager()
        {
            PlayBrake(vb.wheelState[0].brakeTorque);
        }

        public void PlayBrake(float torque)
        {
            // Example: maxTorque starts at 0. Torque 2500 raises it to 2500. Torque 1000 gives
            // 2000 < 2500, so the sound plays and maxTorque resets to 1000. Further drops of 1000
            // or less stay silent.
            if (torque+1000 < maxTorque)
            {
                PlayEvent(AudioConstants.Event.Air_Brake, vehicleService.MainVehicle.Model3D);
                maxTorque = torque;
            }
            if (maxTorque < torque)
            {
                maxTorque = torque;
            }
        }
    }
}
