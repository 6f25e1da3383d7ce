/*
 * Drives weather, thunder and forest ambience sounds for the player vehicle, using the environment
 * configuration and the camera's roof sensor. InitManager hooks the environment, thunder, ceiling
 * and vehicle-spawn events. It also parents this object to the main vehicle model so that events
 * posted on it play from the vehicle, and it waits for the environment service to be ready before
 * the first configuration pass. Each configuration change picks a weather switch from a table
 * indexed by modifier and intensity, then restarts the weather loop, unless no modifier has a
 * sound or the vehicle is under a roof. isInsideTunnel is the shared flag: entering a roofed area
 * silences the weather and forest loops, and leaving it or a completed spawn replays the
 * configuration.
 */
using System.Collections.Generic;
using TellaDor.Services.Audio;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class EnvironmentAudioManager : BaseAudioManager
    {
        [Inject] private IEnvironmentService environmentService;
        [Inject] private VehicleDynamics.IVehicleService vehicleService;
        [Inject] private ICoroutineService coroutineService;
        [Inject] private IAWSCameraService cameraService;
        [Inject] private IGlobalSceneryService _globalSceneryService;
        [Inject] private IContextService contextService;

        /// <summary>
        /// Maps each weather modifier to four audio switches, indexed by the configuration's
        /// CurrentIntensity cast to int; None_ entries mean no weather sound at that intensity.
        /// </summary>
        private Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>> environmentSwitchs;
        /// <summary>
        /// Handle of the running weather loop, stopped before each restart so a restart does not
        /// stack a second loop.
        /// </summary>
        private PlayingAudioId env;
        private bool isForestScene;
        /// <summary>
        /// Running forest ambience loop; null means SetForestAmbient will start one on the next
        /// configuration pass.
        /// </summary>
        private PlayingAudioId forestOn;
        /// <summary>
        /// Handle of the Forest_Off event posted on entering a tunnel, stopped again on exit.
        /// </summary>
        private PlayingAudioId forestOff;
        private bool isInsideTunnel;
        /// <summary>
        /// Daytime seen on the previous forest update; a change between day and night restarts the
        /// forest loop.
        /// </summary>
        private bool wasNight;

        protected override void InitManager()
        {
            InitEnvironmentSwitchs();
            environmentService.OnEnvConfiguration += OnEnvConfiguration;
            EnviroSky.instance.OnThunder += OnThunder;
            cameraService.MainCamera.GetComponent<LogicCamera>().PerceptionController.OnCeilingChanged +=
                OnCeilingChanged;
            vehicleService.OnCompletedSpawn += OnExitTunnel;
            // Parents this object under the vehicle model with a zeroed local pose, so events
            // posted on this.gameObject sound from the vehicle.
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform,
                this.transform);
            isForestScene = _globalSceneryService.SceneryData.IsForestScene;

            // If the service is already ready, configuration runs at once with a null argument;
            // otherwise it waits for OnServiceReady.
            if (environmentService.IsServiceReady)
                FinishInitialization(null);
            else
                environmentService.OnServiceReady += FinishInitialization;
        }

        private void FinishInitialization(IService service)
        {
            // A non-null argument means the call came from the OnServiceReady event, so the
            // handler is removed; the direct call passes null and has nothing to unsubscribe.
            if (service != null)
                environmentService.OnServiceReady -= FinishInitialization;

            OnEnvConfiguration(environmentService.EnvironmentConfig);
            SetState(AudioConstants.State.Tunnel_Out);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref env);
            StopEvent(ref forestOn);
            // Off events are posted so the weather and forest sounds end on teardown, before the
            // handlers are unhooked.
            PlayEvent(AudioConstants.Event.Weather_Off, this.gameObject);
            if (isForestScene)
            {
                StopEvent(ref forestOn);
                PlayEvent(AudioConstants.Event.Forest_Off, this.gameObject);
            }

            environmentService.OnEnvConfiguration -= OnEnvConfiguration;
            environmentSwitchs.Clear();
            environmentSwitchs = null;

            // The thunder handler is removed only while the EnviroSky instance still exists at
            // teardown.
            if (ObjectUtil.IsNotNull(EnviroSky.instance))
                EnviroSky.instance.OnThunder -= OnThunder;

            coroutineService.StopCoroutine(this, PlayThunder());
            cameraService.MainCamera.GetComponent<LogicCamera>().PerceptionController.OnCeilingChanged -=
                OnCeilingChanged;
            vehicleService.OnCompletedSpawn -= OnExitTunnel;
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            // The forest switch and loop are updated before the tunnel check below.
            SetForestAmbient(environmentConfiguration.CurrentDaytime);

            AudioGroupID currentEnvironment = GetCurrentEnvironment();
            // None_ means no applied modifier has a sound at the current intensity; for example,
            // SUNNY at any intensity or RAINY at intensity 0 only posts Weather_Off.
            if (currentEnvironment == AudioConstants.Switch.None_ || isInsideTunnel)
            {
                PlayEvent(AudioConstants.Event.Weather_Off, this.gameObject);
                return;
            }

            // The switch is set before the loop restarts, so the new Weather_On uses the chosen
            // variant; for example, RAINY at intensity 2 selects Weather_Rain_Mid.
            SetSwitch(currentEnvironment, this.gameObject);
            StopEvent(ref env);
            env = PlayEvent(AudioConstants.Event.Weather_On, this.gameObject);
        }

        private void OnThunder()
        {
            // No thunder is played while roofed.
            if (isInsideTunnel)
                return;

            coroutineService.StartCoroutine(this, PlayThunder());
        }

        private IEnumerator<float> PlayThunder()
        {
            // Random.Range with float bounds delays the lightning sound by 0.5 to 3 seconds after
            // the thunder event.
            yield return CoroutineUtils.WaitForSeconds(Random.Range(0.5F, 3F));
            PlayEvent(AudioConstants.Event.Lightning, this.gameObject);
        }

        private void OnCeilingChanged(bool isRoofed)
        {
            // The camera's ceiling perception is treated as entering and leaving a tunnel.
            if (isRoofed)
                OnEnterTunnel();
            else
                OnExitTunnel();
        }

        private void OnEnterTunnel()
        {
            isInsideTunnel = true;

            StopEvent(ref env);
            PlayEvent(AudioConstants.Event.Weather_Off, this.gameObject);
            SetState(AudioConstants.State.Tunnel_In);
            if (isForestScene)
            {
                // The forest loop is stopped and its handle cleared, so a later exit or daytime
                // update starts a fresh one.
                StopEvent(forestOn, true);
                forestOn = null;
                forestOff = PlayEvent(AudioConstants.Event.Forest_Off, this.gameObject);
            }
        }

        private void OnExitTunnel()
        {
            isInsideTunnel = false;

            // Replaying the configuration restarts the weather loop now that isInsideTunnel is
            // false; this also runs after each completed vehicle spawn.
            OnEnvConfiguration(environmentService.EnvironmentConfig);
            SetState(AudioConstants.State.Tunnel_Out);
            if (isForestScene)
            {
                // Both forest handles are stopped before a new loop starts, since SetForestAmbient
                // may already have started one during the configuration replay above.
                StopEvent(ref forestOn);
                StopEvent(ref forestOff);
                forestOn = PlayEvent(AudioConstants.Event.Forest_On, this.gameObject);
            }
        }

        /// <summary>
        /// Walks the applied modifiers in order and keeps the last one whose switch at the current
        /// intensity is not None_; for example, RAINY then SNOW at intensity 3 gives
        /// Weather_Snow_High. Each modifier must be a key of environmentSwitchs and the intensity
        /// must be 0 to 3, or the lookup throws.
        /// </summary>
        private AudioGroupID GetCurrentEnvironment()
        {
            AudioGroupID environment = AudioConstants.Switch.None_;
            foreach (var item in environmentService.EnvironmentConfig.ModifiersApplied)
                if (environmentSwitchs[item.ModifierType][(int) environmentService.EnvironmentConfig.CurrentIntensity] !=
                    AudioConstants.Switch.None_)
                    environment = environmentSwitchs[item.ModifierType][
                        (int) environmentService.EnvironmentConfig.CurrentIntensity];

            return environment;
        }

        private void SetForestAmbient(EnvironmentParams.TDaytime dayTime)
        {
            if (!isForestScene)
                return;

            bool isNight = dayTime == EnvironmentParams.TDaytime.NIGHT;
            SetSwitch(isNight ? AudioConstants.Switch.Forest_Night : AudioConstants.Switch.Forest_Day, this.gameObject);
            // The forest loop restarts only when day and night flip or no loop is held, so
            // repeated configurations with the same daytime leave it playing.
            if (wasNight != isNight || forestOn == null)
                PlayForestEvent();
            wasNight = isNight;
        }

        private void PlayForestEvent()
        {
            // Any running forest loop is stopped before its handle is replaced.
            if (ObjectUtil.IsNotNull(forestOn))
            {
                StopEvent(forestOn, true);
                forestOn = null;
            }

            forestOn = PlayEvent(AudioConstants.Event.Forest_On, this.gameObject);
        }

        private void InitEnvironmentSwitchs()
        {
            environmentSwitchs = new Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>>();

            // One shared all-None_ list backs every modifier without weather audio; only RAINY,
            // HAIL and SNOW have sounds, at intensities 1 to 3.
            var noneList = new List<AudioGroupID>()
                {AudioConstants.Switch.None_, AudioConstants.Switch.None_, AudioConstants.Switch.None_, AudioConstants.Switch.None_};
            environmentSwitchs.Add(EnvironmentParams.TModifiers.SUNNY, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.CLOUDY, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.RAINY, new List<AudioGroupID>()
            {
                AudioConstants.Switch.None_, AudioConstants.Switch.Weather_Rain_Low, AudioConstants.Switch.Weather_Rain_Mid,
                AudioConstants.Switch.Weather_Rain_High
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.HAIL, new List<AudioGroupID>()
            {
                AudioConstants.Switch.None_, AudioConstants.Switch.Weather_Hail_Low, AudioConstants.Switch.Weather_Hail_Mid,
                AudioConstants.Switch.Weather_Hail_High
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.FOG, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.WIND, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.AQUAPLANING, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.OIL, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DEGRADED_ASPHALT, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY_ADHERENCE, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.SNOW, new List<AudioGroupID>()
            {
                AudioConstants.Switch.None_, AudioConstants.Switch.Weather_Snow_Low, AudioConstants.Switch.Weather_Snow_Mid,
                AudioConstants.Switch.Weather_Snow_High
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.NONE, noneList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DAYTIME, noneList);
        }
    }
}
