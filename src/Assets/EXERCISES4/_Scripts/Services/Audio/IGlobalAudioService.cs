using System;
using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Global service that loads the product's sound bank and plays/stops sound events,
    /// sets states, switches, parameters and auxiliary sends of the sound engine.
    /// </summary>
    public interface IGlobalAudioService : IGlobalService, IDisposable
    {
        /// <summary>Name of the sound bank loaded at start-up (empty when none).</summary>
        string CurrentAudioBank();

        bool IsBankLoaded();

        /// <summary>Plays the event on the game object; null when no bank is loaded.</summary>
        PlayingAudioId PlayEvent(AudioID audio, GameObject obj);

        PlayingAudioId PlayEvent(string audio, GameObject obj);

        void StopEvent(PlayingAudioId id);

        void StopAll();

        void SetState(AudioGroupID state);

        void SetSwitch(AudioGroupID state, GameObject go);

        void SetValue(AudioID variable, float value);

        void SetValue(AudioID variable, float value, GameObject go);

        void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go);
    }
}
