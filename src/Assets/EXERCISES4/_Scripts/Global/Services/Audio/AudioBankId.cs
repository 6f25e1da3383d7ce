/*
 * Holds an audio bank name, stored exactly as passed to the constructor.
 */
namespace TellaDor.Services.Audio
{
    public class AudioBankId
    {
        #region Atributes
        public string Name { get; }
        #endregion

        #region Constructors
        public AudioBankId(string name)
        {
            Name = name;
        }
        #endregion
    }
}
