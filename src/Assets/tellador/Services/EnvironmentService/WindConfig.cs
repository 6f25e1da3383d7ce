namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The wind intensity or direction has changed.
    /// </summary>
    public delegate void WindConfig(EnvironmentParams.TIntensity intensity, EnvironmentParams.TDirection direction);
}
