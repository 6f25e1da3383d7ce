// Stand-in for Crosstales RT-Voice's Model.Voice: a speech voice (name and culture such as "es-ES").
namespace Crosstales.RTVoice.Model
{
    public class Voice
    {
        public string Name;

        public string Culture;

        public Voice(string name, string culture)
        {
            Name = name;
            Culture = culture ?? string.Empty;
        }

        public override string ToString()
        {
            return Name + " (" + Culture + ")";
        }
    }
}
