using System;
using System.Collections.Generic;
using System.Linq;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The rules of the environment: the daytimes, weathers and modifiers that may be set, the kind of modifier
    /// (TModifiers) that applies each of them, and which kinds exclude each other (one weather at a time; setting a
    /// kind again replaces its previous preset).
    /// </summary>
    public class EnvironmentConditions
    {
        private static readonly List<EnvironmentParams.TModifiers> WeatherModifiers = new List<EnvironmentParams.TModifiers>
        {
            EnvironmentParams.TModifiers.SUNNY,
            EnvironmentParams.TModifiers.CLOUDY,
            EnvironmentParams.TModifiers.RAINY,
            EnvironmentParams.TModifiers.ICY,
            EnvironmentParams.TModifiers.HAIL,
            EnvironmentParams.TModifiers.SNOW
        };

        public List<EnvironmentParams.TDaytime> DaytimeAllowed { get; }

        public List<EnvironmentParams.TWeather> WeatherAllowed { get; }

        public List<EnvironmentParams.TModifier> ModifierAllowed { get; }

        /// <summary>
        /// The kind of modifier that applies each instructor's modifier.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifiers, EnvironmentParams.TModifier> TModifiersToTModifer { get; }

        public EnvironmentConditions()
        {
            DaytimeAllowed = Enum.GetValues(typeof(EnvironmentParams.TDaytime)).Cast<EnvironmentParams.TDaytime>().ToList();
            WeatherAllowed = Enum.GetValues(typeof(EnvironmentParams.TWeather)).Cast<EnvironmentParams.TWeather>().ToList();
            ModifierAllowed = Enum.GetValues(typeof(EnvironmentParams.TModifier)).Cast<EnvironmentParams.TModifier>().ToList();
            TModifiersToTModifer = new Dictionary<EnvironmentParams.TModifiers, EnvironmentParams.TModifier>
            {
                { EnvironmentParams.TModifiers.FOG, EnvironmentParams.TModifier.FOG },
                { EnvironmentParams.TModifiers.AQUAPLANING, EnvironmentParams.TModifier.AQUAPLANING },
                { EnvironmentParams.TModifiers.OIL, EnvironmentParams.TModifier.OIL },
                { EnvironmentParams.TModifiers.DEGRADED_ASPHALT, EnvironmentParams.TModifier.DEGRADEDASPHALT },
                { EnvironmentParams.TModifiers.ICY_ADHERENCE, EnvironmentParams.TModifier.ICYADHERENCE }
            };
        }

        /// <summary>
        /// The kind of modifier that applies a value given by name: a daytime (DAY, DUSK...), a weather (SUNNY...),
        /// an instructor's modifier (FOG, DEGRADEDASPHALT...) or a kind itself (WIND). NONE when nothing applies it.
        /// </summary>
        public EnvironmentParams.TModifiers GetModifiersEnvironmentType(string name)
        {
            if (Enum.IsDefined(typeof(EnvironmentParams.TDaytime), name))
            {
                return EnvironmentParams.TModifiers.DAYTIME;
            }

            if (Enum.IsDefined(typeof(EnvironmentParams.TModifier), name))
            {
                EnvironmentParams.TModifier modifier = (EnvironmentParams.TModifier)Enum.Parse(typeof(EnvironmentParams.TModifier), name);
                return TModifiersToTModifer.First(pair => pair.Value == modifier).Key;
            }

            if (Enum.IsDefined(typeof(EnvironmentParams.TModifiers), name))
            {
                return (EnvironmentParams.TModifiers)Enum.Parse(typeof(EnvironmentParams.TModifiers), name);
            }

            return EnvironmentParams.TModifiers.NONE;
        }

        /// <summary>
        /// The kinds to revert before applying this one: the kind itself (its previous preset) and, for a weather,
        /// every other weather.
        /// </summary>
        public List<EnvironmentParams.TModifiers> GetIncompatibleModifiersType(EnvironmentParams.TModifiers modifierType)
        {
            if (WeatherModifiers.Contains(modifierType))
            {
                return new List<EnvironmentParams.TModifiers>(WeatherModifiers);
            }

            return new List<EnvironmentParams.TModifiers> { modifierType };
        }

        /// <summary>
        /// Whether the kind can be applied with the modifiers applied now: every kind except NONE can.
        /// </summary>
        public bool Validate(EnvironmentParams.TModifiers modifierType, Dictionary<EnvironmentParams.TModifiers, IModifierEnvironment> modifiersEnabled)
        {
            return modifierType != EnvironmentParams.TModifiers.NONE;
        }
    }
}
