/*
 * Plays traffic light or level crossing sounds on this object when told the light changed. Each
 * call stops the current sound first. A regular light sets the Green or Red switch and then plays
 * T_Lights_On. A level crossing plays Crossing_Train on red and nothing on green.
 */
using UnityEngine;

namespace TellaDor.Services.Audio.Managers
{
    public class TrafficLightAudioManager : BaseAudioManager
    {
        public bool isCrossingLevel;

        PlayingAudioId lightSound;
        protected override void InitManager()
        {
            base.InitManager();
        }
        public void PlayGreenLightSound( )
        {
            StoptSound();

            if(!isCrossingLevel)
            {
                // The switch is set before the event is played, so the new instance starts with
                // the green value already in place.
                SetSwitch(AudioConstants.Switch.Traffic_Lights_Green, gameObject);
                lightSound = PlayEvent(AudioConstants.Event.T_Lights_On, gameObject);
            }
        }
        public void PlayRedLightSound( )
        {
            StoptSound();

            if(isCrossingLevel)
            {
                lightSound = PlayEvent(AudioConstants.Event.Crossing_Train, gameObject);
            }
            else
            {
                SetSwitch(AudioConstants.Switch.Traffic_Lights_Red, gameObject);
                lightSound = PlayEvent(AudioConstants.Event.T_Lights_On, gameObject);
            }
        }

        public void StoptSound()
        {
            if(ObjectUtil.IsNotNull(lightSound))
            {
                StopEvent(lightSound, true);
            }
        }

        protected override void FinalizeManager()
        {
            StoptSound();

            base.FinalizeManager();
        }
    }
}
