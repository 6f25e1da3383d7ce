/*
 * Drives the engine sounds of the main vehicle each frame from the engine state and the ignition
 * key state. Nothing is queried until the vehicle service reports the vehicle ready; then
 * onServiceReady caches the engine and the ignition controller that UpdateManager depends on. Each
 * frame sends engine speed and vehicle speed as audio parameters and plays a contact sound when
 * the key leaves Off. It then moves between the on, off and stall events by checking which
 * PlayingAudioId fields are set. FinalizeManager stops each event it may still hold.
 */
using TellaDor.Configuration;
using TellaDor.Services.Audio;
using UnityEngine;
using Zenject;


namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// Plays the sounds corresponding to the ignition systems 
    /// </summary>
    public class VehicleIgnitionAudioManager : BaseAudioManager
    {
        private AudioID ignitionOnEvent = AudioConstants.Event.Motor_On;
        private AudioID ignitionOffEvent = AudioConstants.Event.Motor_Off;

        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;
        [Inject]
        private IDataBusService _databus;
        
        private VehicleDynamics.IVehicle vehicleQuery;
        private VehicleDynamics.IEngine engine;
        private VehicleDynamics.IIgnitionController ignitionController;
        private PlayingAudioId _currentEvent;
        private bool isIgniting;
        private VehicleDynamics.IgnitionState currentKeyStatus;

        private PlayingAudioId IgnitionOn;
        private PlayingAudioId IgnitionOff;
        private PlayingAudioId Stall;

        protected override void InitManager()
        {
            base.InitManager();
            vehicleService.SubscribeVehicleReady(onServiceReady);
        }

        private void onServiceReady()
        {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            engine = vehicleQuery.GetInteriorComponent<VehicleDynamics.IEngine>();
            ignitionController = vehicleQuery.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
            SetState(AudioConstants.State.Tunnel_Out);
        }

        protected override void UpdateManager()
        {
            // Engine speed is rescaled from the engine's own MinRpm to MaxRpm range onto 0 to 100
            // before it is sent as the Rpm parameter.
            float automobilePitchValue = MathUtils.Scale(engine.Rpm(), engine.MinRpm, engine.MaxRpm, 0, 100);
            SetValue(AudioConstants.Parameters.Rpm, automobilePitchValue);

            // Speed is made absolute first, so reversing gives the same Velocity parameter as
            // driving forward at that speed. It is then scaled against the vehicle's maximum speed
            // onto 0 to 1.
            float velocity = MathUtils.Scale(Mathf.Abs(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()), 0, vehicleService.MainVehicle.Dynamics.MaxSpeedInKilometersPerHour(), 0, 1);
            SetValue(AudioConstants.Parameters.Velocity, velocity, vehicleService.MainVehicle.Model3D);

            // At this point currentKeyStatus still holds last frame's key state, so this fires
            // only on the frame the key moves away from Off. The line after the block updates it.
            if (currentKeyStatus == VehicleDynamics.IgnitionState.Off && ignitionController.KeyStatus != currentKeyStatus)
            {
                StopEvent(ref _currentEvent);  // prevents the ignition on and off audios from overlapping.
	            _currentEvent = PlayEvent(AudioConstants.Event.Motor_Contact, vehicleService.MainVehicle.Model3D);
            }
            currentKeyStatus = ignitionController.KeyStatus;
            if (currentKeyStatus == VehicleDynamics.IgnitionState.Ignite && !engine.IsWorking())
            {
                if (!isIgniting)
                {
                    isIgniting = true;
                }
            }
            else
            {
                isIgniting = false;
            }

            // A null IgnitionOn means no running sound is active, so the on event starts once per
            // engine start rather than every frame. Clearing Stall lets a later stall play its
            // sound again.
            if (engine.IsWorking())
            {
                
                StopEvent(ref IgnitionOff);

                // ON Audio
                if (ObjectUtil.IsNull(IgnitionOn))
                {
                    IgnitionOn = PlayEvent(ignitionOnEvent, vehicleService.MainVehicle.Model3D);
                    Stall = null;
                }
            }
            else
            {
                // Stall
                if (engine.IsStalled() && ObjectUtil.IsNotNull(IgnitionOn))
                {
                    StopEvent(IgnitionOn, true);
                    IgnitionOn = null;
                    if (ObjectUtil.IsNull(Stall))
                    {
                        Stall = PlayEvent(AudioConstants.Event.Motor_Stop, vehicleService.MainVehicle.Model3D);
                    }
                }

                // OFF Audio
                if ((ObjectUtil.IsNotNull(IgnitionOn)))
                {
                    if (ObjectUtil.IsNull(IgnitionOff))
                    {
                        IgnitionOff = PlayEvent(ignitionOffEvent, vehicleService.MainVehicle.Model3D);
                    }

                    StopEvent(IgnitionOn,true);
                    IgnitionOn = null;
                }
                
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref IgnitionOn);
            StopEvent(ref IgnitionOff);
            StopEvent(ref Stall);
            StopEvent(ref _currentEvent);
        }
    }
}
