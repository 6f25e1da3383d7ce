namespace TellaDor.HUD
{
    /// <summary>
    /// The kinds of popup that show buttons (PopUpData.buttons).
    /// </summary>
    public static class PopUpEnums
    {
        /// <summary>
        /// The popup shown while the vehicle spawns: a message without buttons.
        /// </summary>
        public const int SPAWN = 0;
    }
}
