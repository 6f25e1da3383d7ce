// Stand-in for Enviro's EnviroWeatherPreset: a weather asset; only its fog density is read and written here.
using UnityEngine;

public class EnviroWeatherPreset : ScriptableObject
{
    public float fogDensity = 0.0001f;
}
