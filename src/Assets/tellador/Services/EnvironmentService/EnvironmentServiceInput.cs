using System;
using System.Collections.Generic;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The actions of the "Environment" category (RewiredActions.Environment_*) that the simulator's environment
    /// follows: the instructor's environment panel presses them on the simulator (PI_EVENT, the "Net" controller), as
    /// its own devices may; each sets the daytime, the weather or its intensity, the wind's direction or intensity,
    /// the snow's thickness, toggles a modifier or cycles them.
    /// </summary>
    public partial class EnvironmentService
    {
        [Inject]
        private IInputService _inputService;

        private Dictionary<int, Action<InputEventData>> _environmentActions;

        private void InitInput()
        {
            if (_simMode.IsInstructorMode())
            {
                return;
            }

            _environmentActions = new Dictionary<int, Action<InputEventData>>
            {
                { RewiredActions.Environment_SetTimeDay, data => SetModifier(EnvironmentParams.TDaytime.DAY) },
                { RewiredActions.Environment_SetTimeDusk, data => SetModifier(EnvironmentParams.TDaytime.DUSK) },
                { RewiredActions.Environment_SetTimeNight, data => SetModifier(EnvironmentParams.TDaytime.NIGHT) },
                { RewiredActions.Environment_SetTimeDawn, data => SetModifier(EnvironmentParams.TDaytime.DAWN) },
                { RewiredActions.Environment_SetWeatherSunny, data => SetModifier(EnvironmentParams.TWeather.SUNNY) },
                { RewiredActions.Environment_SetWeatherRainy, data => SetModifier(EnvironmentParams.TWeather.RAINY) },
                { RewiredActions.Environment_SetWeatherCloudy, data => SetModifier(EnvironmentParams.TWeather.CLOUDY) },
                { RewiredActions.Environment_SetWeatherIcy, data => SetModifier(EnvironmentParams.TWeather.ICY) },
                { RewiredActions.Environment_SetWeatherHail, data => SetModifier(EnvironmentParams.TWeather.HAIL) },
                { RewiredActions.Environment_SetWeatherSnow, data => SetModifier(EnvironmentParams.TWeather.SNOW) },
                { RewiredActions.Environment_SetIntensityLow, data => SetIntensity(EnvironmentParams.TIntensity.LOW) },
                { RewiredActions.Environment_SetIntensityMid, data => SetIntensity(EnvironmentParams.TIntensity.MODERATE) },
                { RewiredActions.Environment_SetIntensityHigh, data => SetIntensity(EnvironmentParams.TIntensity.HIGH) },
                { RewiredActions.Environment_Fog, data => SetModifier(EnvironmentParams.TModifier.FOG) },
                { RewiredActions.Environment_Oil, data => SetModifier(EnvironmentParams.TModifier.OIL) },
                { RewiredActions.Environment_DegradedAsphalt, data => SetModifier(EnvironmentParams.TModifier.DEGRADEDASPHALT) },
                { RewiredActions.Environment_Aquaplaning, data => SetModifier(EnvironmentParams.TModifier.AQUAPLANING) },
                { RewiredActions.Environment_Lateral_Adherence, data => SetModifier(EnvironmentParams.TModifier.ICYADHERENCE) },
                { RewiredActions.Environment_ChangeDaytime, data => NextDaytime() },
                { RewiredActions.Environment_ChangeWeather, data => NextWeather() },
                { RewiredActions.Environment_UpIntensityWeather, data => UpIntensity() },
                { RewiredActions.Environment_DownIntensityWeather, data => DownIntensity() },
                { RewiredActions.Environment_SetNorthWind, data => SetWindDirection(EnvironmentParams.TDirection.NORTH) },
                { RewiredActions.Environment_SetEastWind, data => SetWindDirection(EnvironmentParams.TDirection.EAST) },
                { RewiredActions.Environment_SetSouthWind, data => SetWindDirection(EnvironmentParams.TDirection.SOUTH) },
                { RewiredActions.Environment_SetWestWind, data => SetWindDirection(EnvironmentParams.TDirection.WEST) },
                { RewiredActions.Environment_SetNoneIntensityWind, data => SetWindIntensity(EnvironmentParams.TIntensity.NONE) },
                { RewiredActions.Environment_SetLowIntensityWind, data => SetWindIntensity(EnvironmentParams.TIntensity.LOW) },
                { RewiredActions.Environment_SetMediumIntensityWind, data => SetWindIntensity(EnvironmentParams.TIntensity.MODERATE) },
                { RewiredActions.Environment_SetHighIntensityWind, data => SetWindIntensity(EnvironmentParams.TIntensity.HIGH) },
                { RewiredActions.Environment_UpIntensityWind, data => UpWindIntensity() },
                { RewiredActions.Environment_DownIntensityWind, data => DownWindIntensity() },
                { RewiredActions.Environment_ThicknessSnow0, data => SetSnowThickness(ThicknessSnowMode.Snow0) },
                { RewiredActions.Environment_ThicknessSnow15, data => SetSnowThickness(ThicknessSnowMode.Snow15) },
                { RewiredActions.Environment_ThicknessSnow30, data => SetSnowThickness(ThicknessSnowMode.Snow30) },
                { RewiredActions.Environment_ThicknessSnow40, data => SetSnowThickness(ThicknessSnowMode.Snow40) },
            };

            foreach (var action in _environmentActions)
            {
                _inputService.SubscribeButtonPressed(action.Value, action.Key);
            }
        }

        /// <summary>The snow's thickness on the scenery, held by the deformable snow surfaces where the environment has them.</summary>
        private void SetSnowThickness(ThicknessSnowMode thickness)
        {
            if (_environmentComponents.DeformableSurfaceEnvironment != null)
            {
                _environmentComponents.DeformableSurfaceEnvironment.ThicknessSnowDefault = thickness;
            }
        }

        private void DisposeInput()
        {
            if (_environmentActions == null)
            {
                return;
            }

            foreach (var action in _environmentActions)
            {
                _inputService.UnsubscribeButtonPressed(action.Value, action.Key);
            }

            _environmentActions = null;
        }
    }
}
