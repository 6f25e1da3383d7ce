/*
 * Plays Belt_On on this object while the parking-brake button is not held and the ignition key
 * state from the data bus is zero or more, and stops it otherwise.
 */
using VehicleDynamics;
using VehicleDynamics.Sensor;
using UnityEngine;
using Zenject;


namespace TellaDor.Services.Audio.Managers
{
    public class AlarmAudioManager : BaseAudioManager
    {
        [Inject] IVehicleService vehicleService;
        [Inject] IInputService inputService;
        [Inject] IDataBusService _databus;

        /// <summary>
        /// Starts at -1, so nothing plays until the first ignition key change arrives.
        /// </summary>
        private int _keyState = -1;
        private PlayingAudioId AlarmAudio;
        
        protected override void InitManager()
        {
            base.InitManager();
            _databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IsWorking);
        }

        protected override void UpdateManager()
        {
            if (!inputService.GetButton(ButtonInputType.PARKING_BREAK)
                && _keyState >= 0)
            {
                // Keeps a single instance. If PlayEvent returns null because no bank is loaded,
                // the next frame tries again.
                if (ObjectUtil.IsNull(AlarmAudio))
                {
                    AlarmAudio = PlayEvent(AudioConstants.Event.Belt_On, gameObject);
                }
            }
            else
            {
                // Binds to the ref-only StopEvent overload, which stops the sound and nulls the
                // field but leaves the id in the base list.
                StopEvent(ref AlarmAudio);
            }
        }

        private void IsWorking(DataBusObject obj)
        {
            // The data bus value must box an int, or the unboxing cast throws.
            _keyState = (int) obj.Value;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref AlarmAudio);
            _databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IsWorking);
        }
    }
}
