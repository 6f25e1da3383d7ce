using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment as it is: time of day, weather, intensities, wind, the instructor's modifiers that are on
    /// and the modifier presets applied.
    /// </summary>
    public interface IEnvironmentConfiguration
    {
        EnvironmentParams.TDaytime CurrentDaytime { get; }

        EnvironmentParams.TWeather CurrentWeather { get; }

        EnvironmentParams.TIntensity CurrentIntensity { get; }

        EnvironmentParams.TIntensity CurrentIntensityWind { get; }

        EnvironmentParams.TDirection CurrentDirectionWind { get; }

        /// <summary>
        /// The instructor's modifiers that are on.
        /// </summary>
        List<EnvironmentParams.TModifier> CurrentModifierEvents { get; }

        /// <summary>
        /// Every instructor's modifier that has been set, with its state.
        /// </summary>
        Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; }

        /// <summary>
        /// The presets of the modifiers applied now (weather, daytime, wind, fog...).
        /// </summary>
        List<IModifierEnvironment> ModifiersApplied { get; }
    }
}
