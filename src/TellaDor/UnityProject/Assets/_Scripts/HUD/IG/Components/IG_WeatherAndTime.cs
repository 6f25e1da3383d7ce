/*
 * Shows the current weather and time-of-day icons from the environment service's configuration.
 * PostInject loads the HUD atlas. InitializeComponent stores the descriptor, applies the current
 * configuration at once and then subscribes. Each later configuration change redraws both icons
 * until OnDisable unsubscribes.
 */
using System;
using UnityEngine;
using TellaDor.Services.EnvironmentService;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_WeatherAndTime : AbstractHComponent
    {

        /// <summary>
        /// HUD Atlas
        /// </summary>
        private Atlas atlas;

        /// <summary>
        /// Descriptor
        /// </summary>
        private HDES_IG_WeatherAndTime weatherAndTimeDescriptor;

        /// <summary>
        /// Environment service
        /// </summary>
        [Inject]
        private IEnvironmentService environmentService;

        [Inject]
        public void PostInject()
        {
            // The atlas has to be loaded before InitializeComponent, because OnEnvConfiguration
            // assigns sprites from it.
            atlas = _guiService.GetAtlas("HUD_InGameAtlas.asset", null);
        }

        public override void ShowComponent(object screenData) { }

        /// <summary>
        /// The descriptor is cast before the first OnEnvConfiguration call, because that call
        /// writes to the descriptor's icons.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            //Get and set descrption component
            this.weatherAndTimeDescriptor = (HDES_IG_WeatherAndTime)descriptor;
            OnEnvConfiguration(environmentService.EnvironmentConfig);
            environmentService.OnEnvConfiguration += OnEnvConfiguration;

        }

        /// <summary>
        /// Method to manage the weather and time changes
        /// </summary>
        /// <param name="environmentConfiguration"></param>
        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            // Weather values not listed here leave the weather icon as it was.
            switch (environmentConfiguration.CurrentWeather)
            {
                case EnvironmentParams.TWeather.CLOUDY:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.weatherIcon, "IG_CloudsIcon");
                    break;
                case EnvironmentParams.TWeather.HAIL:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.weatherIcon, "IG_HailIcon");
                    break;
                case EnvironmentParams.TWeather.ICY:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.weatherIcon, "IG_FrostIcon");
                    break;
                case EnvironmentParams.TWeather.RAINY:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.weatherIcon, "IG_RainIcon");
                    break;
                case EnvironmentParams.TWeather.SUNNY:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.weatherIcon, "IG_SunIcon");
                    break;
                case EnvironmentParams.TWeather.SNOW:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.weatherIcon, "IG_SnowIcon");
                    break;
            }

            // Each daytime maps to a numbered hour sprite: DAY uses 1, DAWN 2, DUSK 3 and NIGHT 4.
            // Any other value leaves the icon unchanged.
            switch (environmentConfiguration.CurrentDaytime)
            {
                case EnvironmentParams.TDaytime.DAWN:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.timeIcon, "IG_Hour_2");
                    break;
                case EnvironmentParams.TDaytime.DAY:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.timeIcon, "IG_Hour_1");
                    break;
                case EnvironmentParams.TDaytime.DUSK:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.timeIcon, "IG_Hour_3");
                    break;
                case EnvironmentParams.TDaytime.NIGHT:
                    atlas.AssignSprite(this.weatherAndTimeDescriptor.timeIcon, "IG_Hour_4");
                    break;
            }
        }

        private void OnDisable()
        {
            // Removes the handler added in InitializeComponent, so a disabled panel is no longer
            // redrawn on configuration changes.
            environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        }
    }
}
