namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The values that describe the environment of an exercise: the time of day, the weather and its intensity,
    /// the wind and the modifiers that the instructor can switch on. The names are those of the exercise
    /// parameters (DAYTIME, WEATHER_TYPE, WEATHER_INTENSITY, WIND_INTENSITY, WIND_DIRECTION), parsed by name.
    /// </summary>
    public static class EnvironmentParams
    {
        /// <summary>
        /// Time of day, in the order that NextDaytime cycles through.
        /// </summary>
        public enum TDaytime
        {
            DAY,
            DUSK,
            NIGHT,
            DAWN
        }

        /// <summary>
        /// Weather, in the order that NextWeather cycles through.
        /// </summary>
        public enum TWeather
        {
            SUNNY,
            CLOUDY,
            RAINY,
            ICY,
            HAIL,
            SNOW
        }

        /// <summary>
        /// Intensity of the weather (rain, hail, snow) and of the wind.
        /// </summary>
        public enum TIntensity
        {
            NONE,
            LOW,
            MODERATE,
            HIGH
        }

        /// <summary>
        /// Direction the wind blows from.
        /// </summary>
        public enum TDirection
        {
            NONE,
            NORTH,
            EAST,
            SOUTH,
            WEST
        }

        /// <summary>
        /// The modifiers that the instructor (or a script) switches on and off on top of the weather.
        /// </summary>
        public enum TModifier
        {
            FOG,
            AQUAPLANING,
            OIL,
            DEGRADEDASPHALT,
            ICYADHERENCE
        }

        /// <summary>
        /// Every kind of modifier of the environment, each applied by its own IModifiersManager (the managers list
        /// is indexed by this value) with the preset of the EnvironmentSetting. NONE is last: it has no preset.
        /// </summary>
        public enum TModifiers
        {
            SUNNY,
            CLOUDY,
            RAINY,
            ICY,
            HAIL,
            FOG,
            WIND,
            AQUAPLANING,
            OIL,
            DEGRADED_ASPHALT,
            ICY_ADHERENCE,
            SNOW,
            DAYTIME,
            NONE
        }

        /// <summary>
        /// Base vegetation package of a scenery (VegetationSetting).
        /// </summary>
        public enum TVegetation
        {
            DEFAULT
        }
    }
}
