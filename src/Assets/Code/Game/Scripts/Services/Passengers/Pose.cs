namespace TellaDor.Services.Passengers
{
    /// <summary>How a passenger stays at a place: standing or seated.</summary>
    public enum Pose
    {
        StandUp,
        SitDown
    }
}
