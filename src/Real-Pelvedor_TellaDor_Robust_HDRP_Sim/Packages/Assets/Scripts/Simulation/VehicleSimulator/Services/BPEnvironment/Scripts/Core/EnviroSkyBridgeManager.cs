using System.Linq;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The bridge to the scenery's sky and weather (EnviroSky): ready once the scenery's presets are known, it sets the
    /// sky's clock to the hour of each time of day and changes its weather to the preset of each weather and intensity
    /// (EnviroSkySetting of the scenery).
    /// </summary>
    public class EnviroSkyBridgeManager : EnvironmentBridgeManager
    {
        private EnviroSkySetting _setting;

        [Inject]
        public EnviroSkyBridgeManager(TellaDor.Services.SceneryService.ISceneryService sceneryService) : base(sceneryService)
        {
        }

        protected override void OnSceneryServiceReady(IService service)
        {
            _setting = _sceneryService.GetScenerySetting<EnviroSkySetting>();
            SendBridgeReady();
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            var daytimeHour = _setting == null ? null : _setting.daytimeHours.FirstOrDefault(d => d.daytime == daytime);
            if (EnviroSky.instance == null || daytimeHour == null)
            {
                return;
            }

            EnviroTime time = EnviroSky.instance.GameTime;
            EnviroSky.instance.SetTime(time.Years, time.Days, daytimeHour.hour, 0, 0);
        }

        /// <summary>
        /// The preset of the weather at that intensity, else of the weather at any intensity.
        /// </summary>
        public override void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            if (EnviroSky.instance == null || _setting == null)
            {
                return;
            }

            var weatherPreset = _setting.weatherPresets.FirstOrDefault(w => w.weather == weather && w.intensity == intensity)
                                ?? _setting.weatherPresets.FirstOrDefault(w => w.weather == weather);
            if (weatherPreset != null && weatherPreset.preset != EnviroSky.instance.Weather.currentActiveWeatherPreset)
            {
                EnviroSky.instance.ChangeWeather(weatherPreset.preset, EnviroSky.instance.Weather.currentActiveZone);
            }
        }
    }
}
