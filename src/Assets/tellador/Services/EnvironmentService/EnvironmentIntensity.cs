using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The intensity of the weather: only rain, hail and snow have one (LOW to HIGH); the other weathers have NONE.
    /// </summary>
    public class EnvironmentIntensity
    {
        private static readonly List<EnvironmentParams.TWeather> WeathersWithIntensity = new List<EnvironmentParams.TWeather>
        {
            EnvironmentParams.TWeather.RAINY,
            EnvironmentParams.TWeather.HAIL,
            EnvironmentParams.TWeather.SNOW
        };

        public bool HasIntensity(EnvironmentParams.TWeather weather)
        {
            return WeathersWithIntensity.Contains(weather);
        }

        /// <summary>
        /// The intensity that the weather takes when set with this one: NONE for a weather without intensity, at
        /// least LOW for one with it.
        /// </summary>
        public EnvironmentParams.TIntensity SetIntensity(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            if (!HasIntensity(weather))
            {
                return EnvironmentParams.TIntensity.NONE;
            }

            return intensity == EnvironmentParams.TIntensity.NONE ? EnvironmentParams.TIntensity.LOW : intensity;
        }

        /// <returns>False when the weather cannot take this intensity.</returns>
        public bool SetIntensity(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity, out EnvironmentParams.TIntensity newIntensity)
        {
            newIntensity = SetIntensity(weather, intensity);
            return newIntensity == intensity;
        }

        /// <returns>False when the weather has no intensity or it is already HIGH.</returns>
        public bool UpIntensity(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity, out EnvironmentParams.TIntensity newIntensity)
        {
            newIntensity = intensity;
            if (!HasIntensity(weather) || intensity == EnvironmentParams.TIntensity.HIGH)
            {
                return false;
            }

            newIntensity = intensity + 1;
            return true;
        }

        /// <returns>False when the weather has no intensity or it is already LOW.</returns>
        public bool DownIntensity(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity, out EnvironmentParams.TIntensity newIntensity)
        {
            newIntensity = intensity;
            if (!HasIntensity(weather) || intensity <= EnvironmentParams.TIntensity.LOW)
            {
                return false;
            }

            newIntensity = intensity - 1;
            return true;
        }
    }
}
