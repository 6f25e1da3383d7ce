namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A weather of the debug environment: the weather and its intensity, from 0 (none) to 1 (the heaviest).
    /// </summary>
    public class DebugEnvironmentPreset
    {
        public EnvironmentParams.TWeather Weather { get; private set; }

        public float Intensity { get; private set; }

        public DebugEnvironmentPreset(EnvironmentParams.TWeather weather, float intensity)
        {
            Weather = weather;
            Intensity = intensity;
        }
    }
}
