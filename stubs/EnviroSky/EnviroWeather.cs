// Stand-in for Enviro's weather state of the sky: the current weather preset and zone.
using System;

[Serializable]
public class EnviroWeather
{
    public EnviroWeatherPreset currentActiveWeatherPreset;

    public EnviroZone currentActiveZone;
}
