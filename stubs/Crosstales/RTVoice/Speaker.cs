// Stand-in for Crosstales RT-Voice's Speaker: the text-to-speech front. This host has no speech engine, so it
// offers no voices and a Speak writes the text to the log and completes at once (raising OnSpeakComplete).
using System.Collections.Generic;
using Crosstales.RTVoice.Model;
using UnityEngine;

namespace Crosstales.RTVoice
{
    public delegate void SpeakComplete(Wrapper wrapper);

    public static class Speaker
    {
        private static readonly List<Voice> voices = new List<Voice>();

        public static event SpeakComplete OnSpeakComplete;

        public static bool isSpeaking { get; private set; }

        public static List<Voice> Voices => voices;

        public static string Speak(string text, AudioSource source = null, Voice voice = null, bool speakImmediately = true,
            float rate = 1f, float pitch = 1f, float volume = 1f, string outputFile = "")
        {
            Wrapper wrapper = new Wrapper(text, voice, rate, pitch, volume);
            Debug.Log("[RTVoice] " + (voice != null ? voice.Name + ": " : string.Empty) + text);
            isSpeaking = false;
            OnSpeakComplete?.Invoke(wrapper);
            return wrapper.Uid;
        }

        public static void Silence()
        {
            isSpeaking = false;
        }
    }
}
