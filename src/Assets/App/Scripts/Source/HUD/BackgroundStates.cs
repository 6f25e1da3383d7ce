namespace TellaDor.HUD
{
    /// <summary>
    /// Background of a monitor: the main one's (Active), the other monitors' (Passive) or none (Blank).
    /// </summary>
    public enum BackgroundStates
    {
        Active,
        Passive,
        Blank
    }
}
