// Stand-in for Crosstales RT-Voice's Model.Wrapper: one speech request (its id, text, voice and settings).
namespace Crosstales.RTVoice.Model
{
    public class Wrapper
    {
        public string Uid { get; } = System.Guid.NewGuid().ToString();

        public string Text;

        public Voice Voice;

        public float Rate;

        public float Pitch;

        public float Volume;

        public Wrapper(string text, Voice voice, float rate, float pitch, float volume)
        {
            Text = text;
            Voice = voice;
            Rate = rate;
            Pitch = pitch;
            Volume = volume;
        }
    }
}
