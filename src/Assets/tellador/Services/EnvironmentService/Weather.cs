namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The weather has changed.
    /// </summary>
    public delegate void Weather(EnvironmentParams.TWeather weather);
}
