namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The intensity of the weather has changed.
    /// </summary>
    public delegate void Intensity(EnvironmentParams.TIntensity intensity);
}
