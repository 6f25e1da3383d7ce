using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Services.EnvironmentService;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to enable the beams lights
    /// </summary>
    [ActionCategory("Environment")]
    [Tooltip("Get if the beam lights are needed")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class GetDayTimeLightsNeeded : FsmStateAction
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
        /// <summary>
        /// Method injection. The service can still be null, which GetWeather checks.
        /// </summary>
        [Inject]
        public void PostInject(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }

        public override void OnEnter()
        {
            GetWeather();
            // With everyFrame set, the action stays active and OnUpdate re-reads the daytime each
            // frame.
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
            // While the service is missing or not ready, LightsNeeded keeps its previous value
            // rather than being set to false.
            if (ObjectUtil.IsNotNull(environmentService) && environmentService.IsServiceReady)
            {
                EnvironmentParams.TDaytime daytime = environmentService.EnvironmentConfig.CurrentDaytime;

                // Night, dawn and dusk need lights; every other daytime sets false.
                LightsNeeded.Value = daytime == EnvironmentParams.TDaytime.NIGHT ||
                    daytime == EnvironmentParams.TDaytime.DAWN ||
                    daytime == EnvironmentParams.TDaytime.DUSK;
            }
        }

    }
}
