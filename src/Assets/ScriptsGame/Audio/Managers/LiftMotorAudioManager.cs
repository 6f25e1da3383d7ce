/*
 * Drives lift truck engine sounds each frame and feeds speed and RPM parameters to the audio. It
 * plays start sounds when the engine runs after the ignition was Off, a stop sound when the
 * ignition returns to Off with the engine stopped, and a reverse loop while in gear -1. lastState
 * carries the ignition status from the previous frame, so each transition is acted on once.
 */
using TellaDor.Services.Audio;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class LiftMotorAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;

        private IVehicle vehicleQuery;
        private IGearbox gearboxController;
        private IEngine engine;
        private IIgnitionController ignitionController;

        /// <summary>
        /// Starts Off, so an engine already running on the first frame with the key at On or Ignite
        /// plays the start sounds.
        /// </summary>
        private IgnitionState lastState = IgnitionState.Off;

        private PlayingAudioId IgnitionIn;
        private PlayingAudioId IgnitionOn;
        private PlayingAudioId IgnitionOff;
        private PlayingAudioId Backwards;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            ignitionController = vehicleQuery.GetInteriorComponent<IIgnitionController>();
            engine = vehicleQuery.GetInteriorComponent<IEngine>();
            gearboxController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
        }

        protected override void UpdateManager()
        {
            // Speed from 0 to 13 km/h and RPM from 0 to 2500 are both scaled to 0..1; for example,
            // 6.5 km/h gives 0.5 and 1250 rpm gives 0.5.
            SetValue(AudioConstants.Parameters.Velocity,
                MathUtils.Scale(Mathf.Abs(vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour()), 0, 13, 0f, 1f));
            SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(engine.Rpm(), 0, 2500, 0f, 1f));

            if (engine.IsWorking())
            {
                if (lastState == IgnitionState.Off)
                    if (ignitionController.Status == IgnitionState.On ||
                        ignitionController.Status == IgnitionState.Ignite)
                    {
                        if (ObjectUtil.IsNull(IgnitionIn))
                            IgnitionIn = PlayEvent(AudioConstants.Event.Motor_In, vehicleService.MainVehicle.Model3D);

                        if (ObjectUtil.IsNull(IgnitionOn))
                            IgnitionOn = PlayEvent(AudioConstants.Event.Motor_On, vehicleService.MainVehicle.Model3D);

                        IgnitionOff = null;
                    }

                // Gear -1 is treated as reverse; the loop starts once and stops when any other
                // gear is selected.
                if (gearboxController.Gear() == -1)
                {
                    if (ObjectUtil.IsNull(Backwards))
                        Backwards = PlayEvent(AudioConstants.Event.Reverse_On, vehicleService.MainVehicle.Model3D);
                }
                else
                {
                    StopEvent(ref Backwards);
                }
            }
            else
            {
                if (lastState != IgnitionState.Off && ignitionController.Status == IgnitionState.Off)
                    if (ObjectUtil.IsNull(IgnitionOff))
                        IgnitionOff = PlayEvent(AudioConstants.Event.Motor_Off, vehicleService.MainVehicle.Model3D);

                // The start handles are cleared without being stopped, so the next start
                // transition plays both sounds again.
                IgnitionIn = null;
                IgnitionOn = null;

                StopEvent(ref Backwards);
            }

            // The status is saved after either branch, so the next frame compares against it.
            lastState = ignitionController.Status;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref IgnitionOn);
            StopEvent(ref IgnitionIn);
            StopEvent(ref IgnitionOff);
            StopEvent(ref Backwards);
        }
    }
}
