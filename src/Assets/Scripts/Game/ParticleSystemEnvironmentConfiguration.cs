using TellaDor.Services.EnvironmentService;
using UnityEngine;

/// <summary>
/// Sits beside a ParticleSystem (dust, spread salt...) and adapts it to the environment: the start colour follows
/// the time of day and the emission is damped when the ground is wet (rain, snow, hail, ice).
/// Its owner calls OnEnvConfiguration once and then subscribes it to IEnvironmentService.OnEnvConfiguration.
/// </summary>
public class ParticleSystemEnvironmentConfiguration : MonoBehaviour
{
    [SerializeField]
    private Color _dayColor = Color.white;
    [SerializeField]
    private Color _duskDawnColor = new Color(0.7f, 0.65f, 0.6f, 1f);
    [SerializeField]
    private Color _nightColor = new Color(0.3f, 0.3f, 0.35f, 1f);
    [SerializeField, Range(0f, 1f)]
    private float _wetEmissionFactor = 0.3f;

    private ParticleSystem _particleSystem;
    private float _baseEmissionRate = -1f;

    public void OnEnvConfiguration(IEnvironmentConfiguration configuration)
    {
        if (configuration == null)
        {
            return;
        }

        if (_particleSystem == null)
        {
            _particleSystem = GetComponent<ParticleSystem>();
            if (_particleSystem == null)
            {
                return;
            }
        }

        if (_baseEmissionRate < 0f)
        {
            _baseEmissionRate = _particleSystem.emissionRate;
        }

        _particleSystem.startColor = ColorFor(configuration.CurrentDaytime);
        _particleSystem.emissionRate = IsWet(configuration.CurrentWeather)
            ? _baseEmissionRate * _wetEmissionFactor
            : _baseEmissionRate;
    }

    private Color ColorFor(EnvironmentParams.TDaytime daytime)
    {
        switch (daytime)
        {
            case EnvironmentParams.TDaytime.NIGHT:
                return _nightColor;
            case EnvironmentParams.TDaytime.DUSK:
            case EnvironmentParams.TDaytime.DAWN:
                return _duskDawnColor;
            default:
                return _dayColor;
        }
    }

    private static bool IsWet(EnvironmentParams.TWeather weather)
    {
        return weather == EnvironmentParams.TWeather.RAINY || weather == EnvironmentParams.TWeather.SNOW
               || weather == EnvironmentParams.TWeather.HAIL || weather == EnvironmentParams.TWeather.ICY;
    }
}
