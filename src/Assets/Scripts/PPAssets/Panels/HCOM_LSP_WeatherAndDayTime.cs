/*
 * Shows sprites for the current daytime and weather, taken from the environment service.
 * ShowComponent applies the current configuration at once and subscribes to OnEnvConfiguration for
 * later changes. HideComponent removes that handler, so calls to Show and Hide must be paired, or
 * the handler runs once for each extra Show.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_LSP_WeatherAndDayTime : AbstractHComponent
    {
        private HDES_LSP_WeatherAndDayTime _descriptor;
        private IEnvironmentService _environmentService;

        [Inject]
        private void Construct(IEnvironmentService environmentService)
        {
            _environmentService = environmentService;
        }
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_LSP_WeatherAndDayTime)ComponentDescriptor;
        }
        public override void ShowComponent(object screenData)
        {
            _environmentService.OnEnvConfiguration += EnvironmentServiceOnOnEnvConfiguration;
            HandleOnDaytime(_environmentService.EnvironmentConfig.CurrentDaytime);
            HandleOnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
        }

        private void EnvironmentServiceOnOnEnvConfiguration(IEnvironmentConfiguration configuration)
        {
            HandleOnDaytime(configuration.CurrentDaytime);
            HandleOnWeather(configuration.CurrentWeather);
        }

        private void HandleOnDaytime(EnvironmentParams.TDaytime value)
        {
            // The enum value is used directly as an array index. DayTimeImages must therefore be
            // ordered like TDaytime and hold an entry for each value, and WeatherImages follows
            // the same rule for TWeather.
            var newDaytimeIndex = (int) value;
            _descriptor.CurrentDayTimeImage.sprite = _descriptor.DayTimeImages[newDaytimeIndex];
        }

        private void HandleOnWeather(EnvironmentParams.TWeather value)
        {
            var newWeatherIndex = (int)value;
            _descriptor.CurrentWeatherImage.sprite = _descriptor.WeatherImages[newWeatherIndex];
        }

        public override void HideComponent()
        {
            _environmentService.OnEnvConfiguration -= EnvironmentServiceOnOnEnvConfiguration;
        }
    }
}
