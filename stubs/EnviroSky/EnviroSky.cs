// Stand-in for Enviro - Sky and Weather's EnviroSky: the scene's sky and weather manager (a singleton set when it
// wakes) with its time of day, its current weather, the sun's light and the weather and thunder events; nothing is
// rendered.
using UnityEngine;

public class EnviroSky : MonoBehaviour
{
    public delegate void ZoneWeatherChanged(EnviroWeatherPreset weatherType, EnviroZone zone);

    public delegate void ThunderEvent();

    public static EnviroSky instance;

    public EnviroWeather Weather = new EnviroWeather();

    public EnviroVolumeLight directVolumeLight;

    /// <summary>The sky's clock.</summary>
    public EnviroTime GameTime = new EnviroTime();

    public event ZoneWeatherChanged OnZoneWeatherChanged;

    public event ThunderEvent OnThunder;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Makes the preset the current weather of the zone and tells the listeners.
    /// </summary>
    public void ChangeWeather(EnviroWeatherPreset preset, EnviroZone zone)
    {
        Weather.currentActiveWeatherPreset = preset;
        Weather.currentActiveZone = zone;
        OnZoneWeatherChanged?.Invoke(preset, zone);
    }

    /// <summary>
    /// Sets the sky's clock (the sun follows it).
    /// </summary>
    public void SetTime(int year, int dayOfYear, int hour, int minute, int seconds)
    {
        GameTime.Years = year;
        GameTime.Days = dayOfYear;
        GameTime.Hours = hour;
        GameTime.Minutes = minute;
        GameTime.Seconds = seconds;
    }

    /// <summary>
    /// A lightning strike: tells the listeners (thunder sound).
    /// </summary>
    public void Thunder()
    {
        OnThunder?.Invoke();
    }
}
