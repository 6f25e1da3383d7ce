using System;
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Scenery preset of the sky (EnviroSky) of a scenario and country, read through the SceneryService: the sky's
    /// weather preset for each weather and intensity, and the hour of each time of day.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "EnviroSky Setting", order = 2000, fileName = "EnviroSkySetting.asset")]
    public class EnviroSkySetting : ScenerySetting
    {
        [Serializable]
        public class WeatherPreset
        {
            public EnvironmentParams.TWeather weather;
            public EnvironmentParams.TIntensity intensity;
            public EnviroWeatherPreset preset;
        }

        [Serializable]
        public class DaytimeHour
        {
            public EnvironmentParams.TDaytime daytime;
            public int hour;
        }

        public List<WeatherPreset> weatherPresets = new List<WeatherPreset>();

        public List<DaytimeHour> daytimeHours = new List<DaytimeHour>();
    }
}
