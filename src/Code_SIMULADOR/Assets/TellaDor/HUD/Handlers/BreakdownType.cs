namespace TellaDor.HUD
{
    /// <summary>
    /// The wheel and drivetrain breakdown a truck panel shows on its additional info frame (one at a time):
    /// a misaligned (broken) wheel, a puncture, a suspension failure or a broken clutch.
    /// </summary>
    public enum BreakdownType
    {
        BrokenWheel,
        Puncture,
        SuspensionFailure,
        ClutchBroken
    }
}
