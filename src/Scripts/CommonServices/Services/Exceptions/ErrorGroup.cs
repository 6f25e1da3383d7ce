namespace TellaDor.Exceptions
{
    /// <summary>
    /// Error groups reported with SMKException by the start-up checks.
    /// </summary>
    public static class ErrorGroup
    {
        /// <summary>The installation check (InitialChecker / SystemCheck).</summary>
        public const int INITIAL_CHECK = 34;
    }
}
