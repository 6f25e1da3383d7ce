using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment being set: the service writes here what it is applying and the modifiers managers read it;
    /// once applied it is copied into the EnvironmentConfiguration.
    /// </summary>
    public class EnvironmentConfigurationParams
    {
        public EnvironmentParams.TDaytime CurrentDaytime { get; set; }

        public EnvironmentParams.TWeather CurrentWeather { get; set; }

        public EnvironmentParams.TIntensity CurrentIntensity { get; set; }

        public EnvironmentParams.TIntensity CurrentIntensityWind { get; set; }

        public EnvironmentParams.TDirection CurrentDirectionWind { get; set; }

        public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; } = new Dictionary<EnvironmentParams.TModifier, bool>();
    }
}
