/*
 * Shows a live network camera stream for the remote vehicle on an instructor panel. Playback
 * starts only when the panel is enabled and a simulation is running, and both flags are toggled by
 * Unity enable/disable callbacks and orchestrator events. The stream address is built from a
 * configuration record looked up by the remote unit's serial number. When either condition fails
 * or no record exists, a localized info message is shown in place of the video.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using SpeakersAssembly;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_CamStreaming : AbstractHComponent
    {
        #region zjc

        private IConfiguration _configuration;
        private IContextService _contextService;
        /// <summary>
        /// Both flags must be true for LoadFoscam to start playback; each can flip independently.
        /// </summary>
        private bool CamEnable;
        private bool onSimulation;
        private string url;

        private HDES_PI_CamStreaming camStreamingDescriptor;

        private GlobalOrchestratorFromList _globalOrchestrator;
        private ISimulatorModes _simMode;

        /// <summary>
        /// Zenject method injection that also subscribes to simulation enter and exit. OnDestroy
        /// removes those subscriptions.
        /// </summary>
        [Inject]
        private void Initialize(IConfiguration configuration,
            IContextService contextService,
            GlobalOrchestratorFromList globalOrchestrator,
            ISimulatorModes simMode)
        {
            _configuration = configuration;
            _contextService = contextService;
            _globalOrchestrator = globalOrchestrator;
            _simMode = simMode;

            _globalOrchestrator.OnGoToSimulationEvent += OnEnterSimulation;
            _globalOrchestrator.OnBackFromSimulationEvent += OnExitSimulation;
        }
        #endregion

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            camStreamingDescriptor = (HDES_PI_CamStreaming)descriptor;
        }

        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// Playback stops whenever the panel is hidden, not only when a simulation ends.
        /// </summary>
        private void OnDisable()
        {
            CamEnable = false;
            if (ObjectUtil.IsNotNull(camStreamingDescriptor) && ObjectUtil.IsNotNull(camStreamingDescriptor.PlayVlc))
            {
                camStreamingDescriptor.PlayVlc.StopFoscam();
            }
        }

        /// <summary>
        /// Skips loading until InitializeComponent has supplied a descriptor with a player.
        /// </summary>
        private void OnEnable()
        {
            CamEnable = true;
            if (ObjectUtil.IsNotNull(camStreamingDescriptor) && ObjectUtil.IsNotNull(camStreamingDescriptor.PlayVlc))
            {
                LoadFoscam();
            }
        }

        private void OnDestroy()
        {
            if (ObjectUtil.IsNotNull(_globalOrchestrator))
            {
                _globalOrchestrator.OnGoToSimulationEvent -= OnEnterSimulation;
                _globalOrchestrator.OnBackFromSimulationEvent -= OnExitSimulation;
            }
        }

        /// <summary>
        /// Shows one message when there is no simulation, the panel is disabled or configuration is
        /// null. A different message is shown when there is no camera database or no matching
        /// record.
        /// </summary>
        private void LoadFoscam()
        {
            if (ObjectUtil.IsNotNull(_configuration) && onSimulation && CamEnable)
            {
                if (ObjectUtil.IsNotNull(_configuration.FoscamConfigurationDB))
                {
                    // Null characters are stripped from the serial number read from context before
                    // it is used as the lookup key.
                    FoscamConfigParam data = _configuration.FoscamConfigurationDB.GetParamByID(_contextService.GetVariableValue<string>("Remote_Serial_Number").Replace("\0", ""));

                    if (ObjectUtil.IsNotNull(data))
                    {
                        // An RTSP URL with credentials, host and port taken from the record,
                        // pointing at the videoSub path.
                        url = "rtsp://" + data.User + ":" + data.Password + "@" + data.Ip + ":" + data.Port + "/videoSub";
                    }
                    else
                    {
                        url = null;
                    }

                    if (ObjectUtil.IsNotNull(url))
                    {
                        camStreamingDescriptor.infoGO.SetActive(false);
                        camStreamingDescriptor.PlayVlc.PlayFoscam(url);
                    }
                    else
                    {
                        camStreamingDescriptor.infoText.text = Localization.Get("Locution_0859");
                        camStreamingDescriptor.infoGO.SetActive(true);
                    }
                }
                else
                {
                    camStreamingDescriptor.infoText.text = Localization.Get("Locution_0859");
                    camStreamingDescriptor.infoGO.SetActive(true);
                }
            }
            else
            {
                camStreamingDescriptor.infoText.text = Localization.Get("Locution_0860");
                camStreamingDescriptor.infoGO.SetActive(true);


            }
        }

        /// <summary>
        /// In replay mode, entering a simulation doesn't change the flag or touch the stream.
        /// </summary>
        private void OnEnterSimulation()
        {
            if (_simMode.Mode == Mode.Replay)
                return;

            onSimulation = true;
            LoadFoscam();
        }

        /// <summary>
        /// LoadFoscam runs with onSimulation false, which shows the no-simulation message, and then
        /// playback is stopped.
        /// </summary>
        private void OnExitSimulation()
        {
            if (_simMode.Mode == Mode.Replay)
                return;

            onSimulation = false;
            LoadFoscam();
            camStreamingDescriptor.PlayVlc.StopFoscam();
        }


    }
}
