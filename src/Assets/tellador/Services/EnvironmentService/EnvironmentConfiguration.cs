using System.Collections.Generic;
using System.Linq;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment as it is, kept by the EnvironmentService.
    /// </summary>
    public class EnvironmentConfiguration : IEnvironmentConfiguration
    {
        public EnvironmentParams.TDaytime CurrentDaytime { get; private set; }

        public EnvironmentParams.TWeather CurrentWeather { get; private set; }

        public EnvironmentParams.TIntensity CurrentIntensity { get; private set; }

        public EnvironmentParams.TIntensity CurrentIntensityWind { get; private set; }

        public EnvironmentParams.TDirection CurrentDirectionWind { get; private set; }

        public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; } = new Dictionary<EnvironmentParams.TModifier, bool>();

        public List<EnvironmentParams.TModifier> CurrentModifierEvents
        {
            get { return CurrentModifierEventsState.Where(state => state.Value).Select(state => state.Key).ToList(); }
        }

        /// <summary>
        /// The preset applied for each kind of modifier.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifiers, IModifierEnvironment> ModifiersEnabledDictionary { get; } = new Dictionary<EnvironmentParams.TModifiers, IModifierEnvironment>();

        public List<IModifierEnvironment> ModifiersApplied
        {
            get { return ModifiersEnabledDictionary.Values.Where(modifier => modifier != null).ToList(); }
        }

        /// <summary>
        /// Takes the values that have just been applied.
        /// </summary>
        public void ApplyOverrideConfiguration(EnvironmentConfigurationParams configurationOverride)
        {
            CurrentDaytime = configurationOverride.CurrentDaytime;
            CurrentWeather = configurationOverride.CurrentWeather;
            CurrentIntensity = configurationOverride.CurrentIntensity;
            CurrentIntensityWind = configurationOverride.CurrentIntensityWind;
            CurrentDirectionWind = configurationOverride.CurrentDirectionWind;

            CurrentModifierEventsState.Clear();
            foreach (KeyValuePair<EnvironmentParams.TModifier, bool> state in configurationOverride.CurrentModifierEventsState)
            {
                CurrentModifierEventsState.Add(state.Key, state.Value);
            }
        }
    }
}
