// Stand-in for Unity's AudioSettings: the audio output configuration (speaker mode, buffer, rate), kept as set;
// Reset stores a new configuration and raises OnAudioConfigurationChanged as Unity does.
namespace UnityEngine
{
    public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }

    public struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode;
        public int dspBufferSize;
        public int sampleRate;
        public int numRealVoices;
        public int numVirtualVoices;
    }

    public static class AudioSettings
    {
        static AudioConfiguration configuration = new AudioConfiguration
        {
            speakerMode = AudioSpeakerMode.Stereo, dspBufferSize = 1024, sampleRate = 48000, numRealVoices = 32, numVirtualVoices = 512
        };

        public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);

        public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged;

        public static AudioSpeakerMode driverCapabilities => AudioSpeakerMode.Stereo;
        public static AudioSpeakerMode speakerMode { get => configuration.speakerMode; set => configuration.speakerMode = value; }
        public static int outputSampleRate => configuration.sampleRate;
        public static double dspTime => Time.realtimeSinceStartup;

        public static AudioConfiguration GetConfiguration() => configuration;

        public static bool Reset(AudioConfiguration config)
        {
            configuration = config;
            OnAudioConfigurationChanged?.Invoke(false);
            return true;
        }
    }
}
