/*
 * Drives the engine sounds of a truck or van: rpm and speed parameters, the start, run, stop and
 * stall events, and the retarder state. Components and the data bus subscription are set up once
 * the main vehicle is ready. Every frame, UpdateManager sets the parameters and then moves between
 * sounds by checking which PlayingAudioId handles are null. A running engine keeps IgnitionOn
 * alive; stopping plays either Motor_Out for a stall or the ignition off event. The cranking sound
 * lasts only while ignition is in Ignite and IgnitionOn is absent, and retarder positions from the
 * bus apply only while IgnitionOn is alive.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class TruckIgnitionAudioManager : BaseAudioManager
    {
        public int minRPM = 550;
        public int maxRPM = 2500;
        /// <summary>
        /// When set, the ignition events are swapped for their 4x4 variants and an extra RPM_4x4
        /// parameter is sent.
        /// </summary>
        public bool isVan = false;
        
        [Inject] private IVehicleService vehicleService;
        [Inject] IDataBusService _databus;

        IVehicle vehicleQuery;
        IEngine engine;
        IIgnitionController ignitionController;

        private PlayingAudioId IgnitionIn;
        private PlayingAudioId IgnitionOn;
        private PlayingAudioId IgnitionOff;
        private PlayingAudioId Retarder;
        private PlayingAudioId Stall;

        /// <summary>
        /// Truck defaults; onServiceReady replaces them when isVan is set.
        /// </summary>
        private AudioID ignitionOnEvent = AudioConstants.Event.Motor_On;
        private AudioID ignitionInEvent = AudioConstants.Event.Motor_In;
        private AudioID ignitionOffEvent = AudioConstants.Event.Motor_Off;
        
        protected override void InitManager()
        {
            base.InitManager();
            vehicleService.SubscribeVehicleReady(onServiceReady);
        }

        private void onServiceReady()
        {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            engine = vehicleQuery.GetInteriorComponent<IEngine>();
            ignitionController = vehicleQuery.GetInteriorComponent<IIgnitionController>();
            
            _databus.SubscribeOnChangeValue(DataBusKey.Retarder, ChangeRetarder);
            
            // Starts with retarder position 0 and Tunnel_Out set.
            SetState(AudioConstants.State.Retarder_Position0);
            SetState(AudioConstants.State.Tunnel_Out);

            if (isVan)
            {
                ignitionOnEvent = AudioConstants.Event.Motor_On_4x4;
                ignitionInEvent = AudioConstants.Event.Motor_In_4x4;
                ignitionOffEvent = AudioConstants.Event.Motor_Off_4x4;
            }
        }
        protected override void UpdateManager()
        {
            // Engine rpm from minRPM to maxRPM is scaled to 0..100 here, to 0..1 for RPM_4x4, and
            // speed from 0 to 130 km/h is scaled to 0..1.
            SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(engine.Rpm(), minRPM, maxRPM, 0, 100));
            if (isVan)
            {
                SetValue(AudioConstants.Parameters.RPM_4x4, MathUtils.Scale(engine.Rpm(), minRPM, maxRPM, 0, 1));
            }
            
            var velocity = MathUtils.Scale(Mathf.Abs(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()), 0, 130, 0, 1);
            
            SetValue(AudioConstants.Parameters.Velocity, velocity, vehicleService.MainVehicle.Model3D);
            
            if (engine.IsWorking())
            {
                if(ObjectUtil.IsNotNull(IgnitionOff))
                {
                    StopEvent(IgnitionOff, true);
                    IgnitionOff = null;
                }
                
                if (ObjectUtil.IsNull(IgnitionOn))
                {
                    // Retarder is never cleared in this class, so Retarder_On starts at most once.
                    if (ObjectUtil.IsNull(Retarder))
                    {
                        Retarder = PlayEvent(AudioConstants.Event.Retarder_On, vehicleService.MainVehicle.Model3D);
                    }
                    
                    IgnitionOn = PlayEvent(ignitionOnEvent, vehicleService.MainVehicle.Model3D);
                    // Clearing Stall allows Motor_Out to play again at the next stall.
                    Stall = null;
                }   
            }
            else
            {
                // On a stall, IgnitionOn is cleared here first, so the check below skips the
                // ignition off event and only Motor_Out is heard.
                if (engine.IsStalled() && ObjectUtil.IsNotNull(IgnitionOn))
                {
                    StopEvent(IgnitionOn, true);
                    IgnitionOn = null;
                    
                    if (ObjectUtil.IsNull(Stall))
                    {
                        Stall = PlayEvent(AudioConstants.Event.Motor_Out, vehicleService.MainVehicle.Model3D);
                    }
                }
                
                // This is a normal shutdown: the off event plays once, the running sound stops and
                // the retarder state returns to position 0.
                if (ObjectUtil.IsNotNull(IgnitionOn))
                {
                    if (ObjectUtil.IsNull(IgnitionOff))
                    {
                        IgnitionOff = PlayEvent(ignitionOffEvent, vehicleService.MainVehicle.Model3D);
                    }
                    
                    StopEvent(IgnitionOn, true);
                    IgnitionOn = null;
                    SetState(AudioConstants.State.Retarder_Position0);
                }
            }
            
            // Runs after the engine checks, so on the frame the engine catches, IgnitionOn is
            // already set and the cranking sound stops.
            if (ignitionController.Status == IgnitionState.Ignite && ObjectUtil.IsNull(IgnitionOn))
            {
                if (ObjectUtil.IsNull(IgnitionIn))
                {
                    IgnitionIn = PlayEvent(ignitionInEvent, vehicleService.MainVehicle.Model3D);
                }
            }
            else
            {
                if (ObjectUtil.IsNotNull(IgnitionIn))
                {
                    StopEvent(IgnitionIn, true);
                    IgnitionIn = null;
                }
            }
        }
        
        private void ChangeRetarder(DataBusObject obj)
        {
            // With no running engine sound, any bus value is overridden to position 0.
            if (ObjectUtil.IsNull(IgnitionOn))
            {
                SetState(AudioConstants.State.Retarder_Position0);
                return;
            }
            
            // The bus value must be a boxed int for the cast to succeed. Values 0 to 4 map to
            // their own positions; anything else, including negatives and values above 5, falls to
            // position 5.
            switch ((int) obj.Value)
            {
                case 0:
                    SetState(AudioConstants.State.Retarder_Position0);
                    break;
                case 1:
                    SetState(AudioConstants.State.Retarder_Position1);
                    break;
                case 2:
                    SetState(AudioConstants.State.Retarder_Position2);
                    break;
                case 3:
                    SetState(AudioConstants.State.Retarder_Position3);
                    break;
                case 4:
                    SetState(AudioConstants.State.Retarder_Position4);
                    break;
                default:
                    SetState(AudioConstants.State.Retarder_Position5);
                    break;
            }
        }
        
        protected override void FinalizeManager()
        {
            StopEvent(ref IgnitionOn);
            StopEvent(ref IgnitionIn);
        }
    }
}
