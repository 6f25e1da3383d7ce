/*
 * Bus cabin ambience. InitManager caches the cargo and ramp and starts the crowd and
 * interior-speed loops on this object. It pushes the cargo fill level to the crowd-intensity
 * parameter now and on each load change, parents this object under the vehicle model and starts a
 * random-event coroutine. Each frame, the speed is pushed to the Velocity parameter on this object
 * and the ramp sound follows ramp movement. FinalizeManager stops the coroutine and the crowd
 * loop, and the base Finish has already stopped every recorded id.
 */
using System.Collections;
using TellaDor.Services.AWSCamera;
using VehicleDynamics;
using TellaDor.Tutorials;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BusAudioManager : BaseAudioManager
    {
        //Injectados
        [Inject] IVehicleService vehicleService = null;

        //referencias
        private ICargo cargo;
        private IRampControl ramp;

        //Audio
        private PlayingAudioId PassengersAudio, InteriorAudio, RampMoving;
        /// <summary>
        /// Pool for the random coroutine: a cough or a telephone.
        /// </summary>
        private AudioID[] randomEvents = new AudioID[2] { AudioConstants.Event.Cough, AudioConstants.Event.Telephone };

        #region Native methods overrides
        protected override void InitManager()
        {
            cargo = vehicleService.MainVehicle.GetComponentInVehicle<ICargo>();
            ramp = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRampControl>();
            PassengersAudio = PlayEvent(AudioConstants.Event.Crowd_Bus_In, gameObject);
            InteriorAudio = PlayEvent(AudioConstants.Event.Interior_Velocity, gameObject);
            // Called once by hand so the crowd intensity matches the current load before any
            // change event.
            Cargo_OnLoadChanged();
            cargo.OnLoadChanged += Cargo_OnLoadChanged;
            // Sounds posted on this object then follow the vehicle model.
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform, this.transform);
            StartCoroutine(Co_RandomEvents());
        }

        protected override void UpdateManager()
        {
            var vel = 0f;
            // Uses the absolute speed, so reversing counts the same as driving forward.
            vel = MathUtils.Scale(Mathf.Abs(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()), 0, 130, 0, 1);
            // Set on this object only, while the crowd intensity below is set globally.
            globalAudioService.SetValue(AudioConstants.Parameters.Velocity, vel, gameObject);

            UpdateRampSound();
        }

        private void UpdateRampSound()
        {
            if (ramp == null)
                return;

            // Keeps at most one ramp sound, started when the ramp begins moving.
            if (ramp.IsMoving && ObjectUtil.IsNull(RampMoving))
                RampMoving = PlayEvent(AudioConstants.Event.Entrance_Ramp, gameObject);
            else if (!ramp.IsMoving && ObjectUtil.IsNotNull(RampMoving))
            {
                StopEvent(RampMoving, true);
                // Needed because StopEvent receives a copy and cannot null this field.
                RampMoving = null;
            }
        }

        private void Cargo_OnLoadChanged()
        {
            globalAudioService.SetValue(AudioConstants.Parameters.Crowd_Intensity_Bus_In, cargo.FillLevel());
        }

        IEnumerator Co_RandomEvents()
        {
            while (true)
            {
                // Example: a full bus (fill 1) waits between 30 and 60 seconds, and a half-full
                // one (fill 0.5) waits exactly 30.
                yield return new WaitForSeconds(Random.Range(30, 60 * cargo.FillLevel()));
                // An empty bus posts nothing but keeps looping.
                if (cargo.FillLevel() > 0)
                    PlayEvent(randomEvents[Random.Range(0, randomEvents.Length)], gameObject);
            }
        }

        protected override void FinalizeManager()
        {
            StopAllCoroutines();

            if (ObjectUtil.IsNotNull(PassengersAudio))
            {
                StopEvent(PassengersAudio, true);
                PassengersAudio = null;
            }

            base.FinalizeManager();
        }
        #endregion
    }
}
