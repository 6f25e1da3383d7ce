namespace TellaDor.Services
{
    /// <summary>
    /// Ids of the input actions (Rewired action ids) read as buttons with IInputService.GetButton.
    /// </summary>
    public static class ButtonInputType
    {
        /// <summary>
        /// The parking brake (hand brake) is applied while this button is held (Rewired's Vehicle_Handbrake).
        /// </summary>
        public const int PARKING_BREAK = 29;
    }
}
