namespace TellaDor.Services
{
    /// <summary>
    /// How hard an instructor-requested traffic event is for the trainee: it sets how far ahead of the user
    /// vehicle the obstacle, accident or crossing entity appears (Easy = far, Hard = close).
    /// </summary>
    public enum TDifficulty
    {
        Easy,
        Medium,
        Hard
    }
}
