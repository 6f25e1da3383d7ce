// Stand-in for the Socrates COM DLL's WeatherType: the weather codes of a scheduled exercise as the Socrates
// training server sends them.
public enum WeatherType
{
    SUNNY,
    CLOUDY
}
