namespace TellaDor.HUD
{
    /// <summary>
    /// Where a button is in its column: its sprites (GP_Beveled*, GP_Top*, GP_Center*, GP_Botton*) follow it.
    /// </summary>
    public enum BUTTON_POSITION_SPRITE
    {
        ALONE,
        FIRST,
        CENTER,
        LAST
    }
}
