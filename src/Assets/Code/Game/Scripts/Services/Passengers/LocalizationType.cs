namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The region whose look a passenger body has (set on the prefab; nothing in the code reads it). The regions of
    /// the original assets are not known: every body is Generic here.
    /// </summary>
    public enum LocalizationType
    {
        Generic
    }
}
