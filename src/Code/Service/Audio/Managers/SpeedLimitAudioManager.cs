/*
 * Plays a speed-limit warning on this object whenever the data bus reports an attempt to move
 * faster than the speed limit.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class SpeedLimitAudioManager : BaseAudioManager
    {
        [Inject] IDataBusService databus;

        PlayingAudioId speedLimitAudio;

        bool _isExceedSpeedLimit;

        protected override void InitManager()
        {
            if(ObjectUtil.IsNotNull(databus))
            {
                databus.SubscribeOnChangeValue(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, ExceedSpeeedLimit);
            }
        }

        void ExceedSpeeedLimit(DataBusObject dataBusObject)
        {
            // The bus value must be a bool or the cast throws. Each true notification starts
            // another warning, and false plays nothing.
            _isExceedSpeedLimit = (bool) dataBusObject.Value;

            if(_isExceedSpeedLimit)
            { 
                PlayEvent(AudioConstants.Event.Speedlimitwarning, gameObject);
            }
        }

        protected override void FinalizeManager()
        {
            if(ObjectUtil.IsNotNull(speedLimitAudio))
            {
                StopEvent(speedLimitAudio, true);
                speedLimitAudio = null;
            }

            base.FinalizeManager();
        }
    }
}
