namespace TellaDor.HUD
{
    /// <summary>
    /// What a new popup does with the popups already open: keeps them behind it, closes the last one or closes them all.
    /// </summary>
    public enum POPUP_CLOSE_MODE
    {
        NONE,
        LAST,
        ALL
    }
}
