/*
 * Turns the Light on this GameObject on only when the environment reports a sunny day, and off for
 * any other daytime or weather. Zenject injection subscribes to the environment service's
 * configuration event, and OnDestroy unsubscribes so the service stops calling into a destroyed
 * object.
 */
using TellaDor.Services.EnvironmentService;
using Zenject;

public class DeformableSurfaceLight : UnityEngine.MonoBehaviour
    {
        private IEnvironmentService _envService;
        private UnityEngine.Light    _light;

        [Inject]
        void Inject(TellaDor.Services.IOrchestrator o, IEnvironmentService e)
        {
            _envService                                    =  e;
            _envService.OnEnvConfiguration                 += OnEnvConfiguration;
            // Needs a Light on the same GameObject; GetComponent returns null otherwise.
            _light                                         =  gameObject.GetComponent<UnityEngine.Light>();
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            if (environmentConfiguration.CurrentDaytime == EnvironmentParams.TDaytime.DAY &&
                environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.SUNNY)
                EnabledLight(true);
            else
                EnabledLight(false);
        }

        void EnabledLight(bool enabled)
        {
            _light.enabled = enabled;
        }

        private void OnDestroy()
        {
            _envService.OnEnvConfiguration -= OnEnvConfiguration;
        }
    }
