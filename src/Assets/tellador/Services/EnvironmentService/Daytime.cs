namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The time of day has changed.
    /// </summary>
    public delegate void Daytime(EnvironmentParams.TDaytime daytime);
}
