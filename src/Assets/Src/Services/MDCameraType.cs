namespace TellaDor.Services
{
    /// <summary>
    /// Kind of camera the global camera service keeps for each display (multi display): the HUD's or the game's.
    /// </summary>
    public enum MDCameraType
    {
        HUD,
        GAME
    }
}
