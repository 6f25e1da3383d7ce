using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Services.EnvironmentService;
using System.Linq;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to enable the beams lights
    /// </summary>
    [ActionCategory("Environment")]
    [Tooltip("Get if the beam lights are needed")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class GetWeatherLightsNeeded : FsmStateAction
    {
        /// <summary>
        /// Environment Service injected
        /// </summary>
        private IEnvironmentService environmentService;

        public FsmBool LightsNeeded;

        /// <summary>
        /// Should we repeat this action every frame
        /// </summary>
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;
        [Inject]
        public void PostInject(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }

        public override void OnEnter()
        {
            GetWeather();
            // With everyFrame set, the action stays active and OnUpdate re-evaluates each frame.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            GetWeather();
        }

        private void GetWeather()
        {
            // While the service is missing or not ready, LightsNeeded keeps its previous value.
            if (ObjectUtil.IsNotNull(environmentService) && environmentService.IsServiceReady)
            {
                EnvironmentParams.TWeather weather = environmentService.EnvironmentConfig.CurrentWeather;

                // Rain, snow and hail need lights. Any applied FogModifier also needs them,
                // whatever the current weather value.
                LightsNeeded.Value = weather == EnvironmentParams.TWeather.RAINY || 
                    weather == EnvironmentParams.TWeather.SNOW ||
                    weather == EnvironmentParams.TWeather.HAIL ||
                    environmentService.EnvironmentConfig.ModifiersApplied.Any(p => p is FogModifier);
            }
        }

    }
}
