/*
 * Drives an in-vehicle telemetry HUD panel, reading values from the global telemetry service every
 * frame and turning them into indicator fades, slider values, texts and widget positions or
 * rotations. Dependency injection hands over the services and subscribes to "service ready" and
 * "back from simulation" events. InitializeComponent then receives the descriptor that holds every
 * UI reference, dims the panel and hides the indicators. CheckTelemetryActivation sets the shared
 * _telemetryEnable flag, and while it is set Update refreshes the general indicators and then only
 * the first vehicle panel marked Available. Disabling, destroying or leaving the simulation clears
 * the flag and dims the panel again.
 */
using TellaDor.Services.Replay;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Zenject;
using VehiclePhysics.Specialized;
using VehicleDynamics;

namespace TellaDor.HUD
{
    /// <summary>
    /// HUD component whose per-frame work is gated by _telemetryEnable; every UI reference comes
    /// from the HDES_PI_VehicleTelemetry descriptor cast in InitializeComponent.
    /// </summary>
    public class HCOM_PI_VehicleTelemetry : AbstractHComponent
    {
        /// <summary>
        /// Supplies the context variable "TelemetryFilePath", which is checked in replay mode
        /// before telemetry is switched on.
        /// </summary>
        private IContextService _contextService;
        /// <summary>
        /// Per-frame gate read by Update. It is set only by CheckTelemetryActivation and cleared by
        /// OnDisable, OnDestroy and OnExitSimulation.
        /// </summary>
        private bool _telemetryEnable = false;
        /// <summary>
        /// Holds every panel, image, slider and text this component writes. It is null until
        /// InitializeComponent runs, and most methods dereference it without a check.
        /// </summary>
        HDES_PI_VehicleTelemetry telemetryDescriptor;
        private IGlobalTelemetryService _globalTelemetryService;
        private ISimulatorModes _simulatorModes;
        private GlobalOrchestratorFromList _globalOrchestrator;
        /// <summary>
        /// Shared out target for the TryGetValue calls; the guarded blocks read the value again
        /// through GetValue instead of using it.
        /// </summary>
        float value;
        private bool _isForwardShiftTextNotNull;
        private bool _isMotionWheelAngleNotNull;
        /// <summary>
        /// Excavator widget group copied out of the descriptor by InitializationIndicators;
        /// LoadMaqSimExcavatorTelemetry reads it without a null check, so it depends on that copy
        /// having happened.
        /// </summary>
        private HDES_PI_VehicleTelemetry.ExcavatorIndicators _excavatorDescriptorElements;

        /// <summary>
        /// telemetryDescriptor and its LogSimPanel must already be assigned when Start runs, since
        /// both are dereferenced here without checks.
        /// </summary>
        private void Start()
        {
            _isMotionWheelAngleNotNull = telemetryDescriptor.LogSimPanel.MotionWheelAngle != null;
            _isForwardShiftTextNotNull = telemetryDescriptor.LogSimPanel.ForkElements.ForwardShiftText != null;
        }

        /// <summary>
        /// Called by Zenject before use, so the two event subscriptions exist before any activation
        /// check; OnDestroy removes both.
        /// </summary>
        [Inject]
        private void Initialize(IContextService contextService, ISimulatorModes simulatorModes, IGlobalTelemetryService globalTelemetryService, GlobalOrchestratorFromList globalOrchestrator)
        {
            _contextService = contextService;
            _simulatorModes = simulatorModes;
            _globalTelemetryService = globalTelemetryService;
            _globalOrchestrator = globalOrchestrator;
            // Lets the panel switch itself on when the scene telemetry service becomes ready after
            // InitializeComponent has already run.
            _globalTelemetryService.OnSceneTelemetryServiceReady += OnTelemetryServiceReady;
            // Leaving the simulation dims the panel and stops updates through OnExitSimulation.
            _globalOrchestrator.OnBackFromSimulationEvent += OnExitSimulation;
        }

        /// <summary>
        /// The bool argument is ignored; each call reads both toggles, so either toggle changing
        /// re-syncs both consumption panels to their toggle's state.
        /// </summary>
        private void OnConsumptionsPanel(bool arg0)
        {
            telemetryDescriptor.ConsumptionInLetersPerHundredPanel.SetActive(telemetryDescriptor.ConsumptionInLetersPerHundredToggle.isOn);
            telemetryDescriptor.ConsumptionInKmPerLeterPanel.SetActive(telemetryDescriptor.ConsumptionInKmPerLeterToggle.isOn);
        }

        /// <summary>
        /// Casts the generic descriptor to the telemetry descriptor; a descriptor of any other type
        /// throws an InvalidCastException here. The panel then starts dimmed at 0.5 alpha with
        /// raycasts and interaction off until CheckTelemetryActivation lights it. The consumption
        /// toggles get listeners and an immediate sync, but only when both are assigned. The
        /// indicators are then hidden, and finally activation is tried in case the service is
        /// already subscribed.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            telemetryDescriptor = (HDES_PI_VehicleTelemetry)descriptor;

            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootPanel))
            {
                telemetryDescriptor.RootPanel.alpha = 0.5f;
                telemetryDescriptor.RootPanel.blocksRaycasts = false;
                telemetryDescriptor.RootPanel.interactable = false;
            }

            if (telemetryDescriptor.ConsumptionInLetersPerHundredToggle != null && telemetryDescriptor.ConsumptionInKmPerLeterToggle != null)
            {
                telemetryDescriptor.ConsumptionInLetersPerHundredToggle.onValueChanged.AddListener(OnConsumptionsPanel);
                telemetryDescriptor.ConsumptionInKmPerLeterToggle.onValueChanged.AddListener(OnConsumptionsPanel);
                OnConsumptionsPanel(true);
            }

            InitializationIndicators();
            CheckTelemetryActivation();
        }

        /// <summary>
        /// Intentionally does nothing; visibility and updates are driven by the activation checks
        /// and Update rather than by screen data.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// Hides every indicator at once: CrossFadeAlpha with target 0 and duration 0 applies
        /// immediately, and false means the fade runs on scaled time. The four shared images are
        /// checked for null one by one, but the vehicle-specific images are not. Only the first
        /// available vehicle panel is prepared, in the order car, truck, bus, snowplow, motorbike,
        /// pickup, LogSim and excavator; each branch returns.
        /// </summary>
        private void InitializationIndicators()
        {
            // BASIC INDICATORS INITIALIZATION
            if (telemetryDescriptor.DippedBeamImage != null) telemetryDescriptor.DippedBeamImage.CrossFadeAlpha(0.0f, 0.0f, false);
            if (telemetryDescriptor.MainBeamImage != null) telemetryDescriptor.MainBeamImage.CrossFadeAlpha(0.0f, 0.0f, false);
            if (telemetryDescriptor.LeftBlinkerImage != null) telemetryDescriptor.LeftBlinkerImage.CrossFadeAlpha(0.0f, 0.0f, false);
            if (telemetryDescriptor.RightBlinkerImage != null) telemetryDescriptor.RightBlinkerImage.CrossFadeAlpha(0.0f, 0.0f, false);

            #region INITIALIZE VEHICLE-SPECIAL-TELEMETRY

            if (telemetryDescriptor.CarPanel.Available)
            {
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.CarPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.CarPanel.OnboardTechnologiesImages);
                return;
            }

            // The truck also hides its trailer-door and differential-lock images, which
            // LoadTruckTelemetry later fades in.
            if (telemetryDescriptor.TruckPanel.Available)
            {
                telemetryDescriptor.TruckPanel.OpenningBoxImage.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.TruckPanel.DifferentialLockImage.CrossFadeAlpha(0.0f, 0.0f, false);
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.TruckPanel.BasicIndicatorsImages);
                telemetryDescriptor.TruckPanel.DifferentialLockImage.CrossFadeAlpha(0.0f, 0.0f, false);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.TruckPanel.OnboardTechnologiesImages);
                return;
            }
            // The bus door and ramp images start hidden, in addition to the shared indicator
            // groups.
            if (telemetryDescriptor.BusPanel.Available)
            {
                telemetryDescriptor.BusPanel.DoorImage.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.BusPanel.RampImage.CrossFadeAlpha(0.0f, 0.0f, false);
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.BusPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.BusPanel.OnboardTechnologiesImages);
                return;
            }

            // The snowplow adds its beacon, floating-mode and spreader images to the shared
            // groups.
            if (telemetryDescriptor.SnowplowPanel.Available)
            {
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.SnowplowPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.SnowplowPanel.OnboardTechnologiesImages);
                telemetryDescriptor.SnowplowPanel.BeaconLightImage.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.SnowplowPanel.FloatingModeImage.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.SnowplowPanel.SpreaderSystemImage.CrossFadeAlpha(0.0f, 0.0f, false);
                return;
            }

            // The motorbike panel does not use the shared indicator groups; it hides only its own
            // images and the ABS image.
            if (telemetryDescriptor.MotorbikePanel.Available)
            {
                telemetryDescriptor.MotorbikePanel.MotorFailureImage.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.MotorbikePanel.NeutralImage.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.MotorbikePanel.NoFuelImage.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ABSImage.CrossFadeAlpha(0.0f, 0.0f, false);
                return;
            }

            // The pickup hides its drive-mode (2H/4H/4L), differential and rotary-light images in
            // addition to the shared groups.
            if (telemetryDescriptor.PickupPanel.Available)
            {
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.PickupPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.PickupPanel.OnboardTechnologiesImages);
                telemetryDescriptor.PickupPanel.DifferentialBlock.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.PickupPanel.FourH.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.PickupPanel.FourL.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.PickupPanel.TwoH.CrossFadeAlpha(0.0f, 0.0f, false);
                telemetryDescriptor.PickupPanel.RotaryLight.CrossFadeAlpha(0.0f, 0.0f, false);
                return;
            }

            // The LogSim panel has only the belt image to hide at start.
            if (telemetryDescriptor.LogSimPanel.Available)
            {
                telemetryDescriptor.LogSimPanel.MainIndicators.BeltImage.CrossFadeAlpha(0.0f, 0.0f, false);
                return;
            }

            // The excavator branch hides nothing; it only caches the element group that
            // LoadMaqSimExcavatorTelemetry reads every frame.
            if (telemetryDescriptor.MaqSimExcavatorPanel.Available)
            {
                _excavatorDescriptorElements = telemetryDescriptor.MaqSimExcavatorPanel.ExcavatorUIElements;
                return;
            }
            #endregion
        }

        /// <summary>
        /// Stops per-frame updates and restores the dimmed, non-interactive look set in
        /// InitializeComponent, so a later OnEnable must pass CheckTelemetryActivation again.
        /// </summary>
        private void OnDisable()
        {
            _telemetryEnable = false;
            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootPanel))
            {

                telemetryDescriptor.RootPanel.alpha = 0.5f;
                telemetryDescriptor.RootPanel.blocksRaycasts = false;
                telemetryDescriptor.RootPanel.interactable = false;
            }
        }

        /// <summary>
        /// Refreshes the panel once per frame, only while activation has succeeded.
        /// </summary>
        void Update()
        {
            if (_telemetryEnable) LoadTelemetry();
        }

        /// <summary>
        /// Re-checks activation each time the component is re-enabled, since OnDisable cleared the
        /// flag.
        /// </summary>
        private void OnEnable()
        {
            CheckTelemetryActivation();
        }

        /// <summary>
        /// Clears the flag and detaches every handler added in Initialize and InitializeComponent,
        /// so that destroyed objects no longer receive service, orchestrator or toggle events.
        /// </summary>
        private void OnDestroy()
        {
            _telemetryEnable = false;
            if (ObjectUtil.IsNotNull(_globalTelemetryService))
                _globalTelemetryService.OnSceneTelemetryServiceReady -= OnTelemetryServiceReady;
            _globalOrchestrator.OnBackFromSimulationEvent -= OnExitSimulation;

            if (telemetryDescriptor.ConsumptionInLetersPerHundredToggle != null && telemetryDescriptor.ConsumptionInKmPerLeterToggle != null)
            {
                telemetryDescriptor.ConsumptionInKmPerLeterToggle.onValueChanged.RemoveListener(OnConsumptionsPanel);
                telemetryDescriptor.ConsumptionInLetersPerHundredToggle.onValueChanged.RemoveListener(OnConsumptionsPanel);
            }
        }

        /// <summary>
        /// Turns telemetry on only when all of these hold: a descriptor exists, the service exists
        /// and reports a subscription, and the component is enabled. In replay mode the file named
        /// by the "TelemetryFilePath" context variable must also exist. Any failed condition
        /// returns silently and leaves the current state unchanged. It is called from
        /// InitializeComponent, OnEnable and the service-ready event, so whichever of these comes
        /// last after the conditions become true activates the panel.
        /// </summary>
        private void CheckTelemetryActivation()
        {
            if (!ObjectUtil.IsNotNull(telemetryDescriptor) || !ObjectUtil.IsNotNull(_globalTelemetryService) || !_globalTelemetryService.AmSubscribedToService() || !enabled) return;
            if (_simulatorModes.Mode == Mode.Replay && !ReplayFileManager.Exists(_contextService.GetVariableValue<string>("TelemetryFilePath"))) return;

            // Once this is set, Update begins calling LoadTelemetry on the next frame.
            _telemetryEnable = true;

            // Full opacity and interaction mark the panel as live, which reverses the dimming done
            // at initialization, on disable and on exit.
            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootPanel))
            {
                telemetryDescriptor.RootPanel.alpha = 1f;
                telemetryDescriptor.RootPanel.blocksRaycasts = true;
                telemetryDescriptor.RootPanel.interactable = true;
            }
        }

        /// <summary>
        /// Runs every frame while enabled. The shared gear, blinker and beam widgets are refreshed
        /// first, then only the first available vehicle panel. This order differs from
        /// InitializationIndicators: MineSim and the dumper are included here, and LogSim is
        /// checked last.
        /// </summary>
        private void LoadTelemetry()
        {
            #region GENERAL_INDICATORS

            if (telemetryDescriptor.GearText != null)
            {
                // A multiplier of 1 is the fallback when no VehicleInfo is available, and it shows
                // the raw gear unchanged.
                int forwardShiftsLevel = 1;
                if (ObjectUtil.IsNotNull(_globalTelemetryService.VehicleInfo))
                {
                    forwardShiftsLevel = _globalTelemetryService.VehicleInfo.multiplier;
                }

                if (_globalTelemetryService.TryGetValue(TelemetryId.GearShift, out value))
                {
                    int shift = (int)_globalTelemetryService.GetValue(TelemetryId.GearShift);
                    // Pairs of raw forward shifts collapse into one displayed gear. With a
                    // multiplier of 2, shift 3 gives 3 % 2 == 1, so it shows (3+1)/2 = 2, while
                    // shift 4 gives 4 % 2 == 0 and shows 4/2 = 2. Shifts 1 and 2 both show 1, and
                    // 0 shows 0. With a multiplier of 1 the remainder is always 0, so the shift is
                    // shown as it is. Negative shifts bypass the division and print the raw
                    // number.
                    bool isMultipleOfGearRatios = (Mathf.Abs(shift) % forwardShiftsLevel) == 1;
                    telemetryDescriptor.GearText.text = shift < 0 ? shift.ToString() : ((isMultipleOfGearRatios ? shift + 1 : shift) / forwardShiftsLevel).ToString();
                }
            }

            if (telemetryDescriptor.LeftBlinkerImage != null && telemetryDescriptor.RightBlinkerImage != null)
            {
                // One Indicators value drives both blinkers: 1 lights only the left, 2 lights only
                // the right, and any other value, such as 0, hides both.
                if (_globalTelemetryService.TryGetValue(TelemetryId.Indicators, out value))
                {
                    telemetryDescriptor.LeftBlinkerImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Indicators) == 1f ? 1f : 0f, 0f, false);
                }

                if (_globalTelemetryService.TryGetValue(TelemetryId.Indicators, out value))
                {
                    telemetryDescriptor.RightBlinkerImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Indicators) == 2f ? 1f : 0f, 0f, false);
                }
                    
                
            }
            if (telemetryDescriptor.DippedBeamImage != null && telemetryDescriptor.MainBeamImage != null)
            {
                // Each beam image is lit for any nonzero reading, and each has its own
                // availability check, so a missing reading leaves that image's last state.
                if( _globalTelemetryService.TryGetValue(TelemetryId.DipLights, out value))
                {
                    telemetryDescriptor.DippedBeamImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.DipLights) != 0 ? 1f : 0f, 0f, false);
                }


                if (_globalTelemetryService.TryGetValue(TelemetryId.HighBeam, out value))
                {
                    telemetryDescriptor.MainBeamImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HighBeam) != 0 ? 1f : 0f, 0f, false);
                }
            }

            #endregion

            #region LOAD_SPECIAL_TELEMETRY

            if (telemetryDescriptor.CarPanel.Available)
            {
                LoadCarTelemetry();
                return;
            }

            if (telemetryDescriptor.TruckPanel.Available)
            {
                LoadTruckTelemetry();
                return;
            }

            if (telemetryDescriptor.BusPanel.Available)
            {
                LoadBusTelemetry();
                return;
            }

            if (telemetryDescriptor.SnowplowPanel.Available)
            {
                LoadSnowplowTelemetry();
                return;
            }

            if (telemetryDescriptor.MotorbikePanel.Available)
            {
                LoadMotorbikeTelemetry();
                return;
            }

            if (telemetryDescriptor.PickupPanel.Available)
            {
                LoadPickupTelemetry();
                return;
            }

            if (telemetryDescriptor.MineSimPanel.Available)
            {
                LoadMineSimTelemetry();
                return;
            }

            if (telemetryDescriptor.MaqSimExcavatorPanel.Available)
            {
                LoadMaqSimExcavatorTelemetry();
                return;
            }
            if (telemetryDescriptor.MaqSimDumperPanel.Available)
            {
                LoadMaqSimDumperTelemetry();
                return;
            }
            if (telemetryDescriptor.LogSimPanel.Available)
            {
                LoadLogSimTelemetry();
                return;
            }

            #endregion LOAD_SPECIAL_TELEMETRY
        }

        /// <summary>
        /// Each technology uses value codes. ESP or ASR at 0 shows the plain image and at 2 shows
        /// the "running" image; any other value shows neither. ABS is inverted: its image appears
        /// only while the ABS value is 0.
        /// </summary>
        private void LoadOnboardTechnologiesTelemetry(HDES_PI_VehicleTelemetry.OnboardTechnologies indicators)
        {
            indicators.ESPImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Esp) == 0) ? 1.0f : 0.0f, 0f, false);
            indicators.ESPRunningImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Esp) == 2) ? 1.0f : 0.0f, 0f, false);
            indicators.ABSImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Abs) != 0) ? 0.0f : 1.0f, 0f, false);
            indicators.ASRImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Asr) == 0) ? 1.0f : 0.0f, 0f, false);
            indicators.ASRRunningImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Asr) == 2) ? 1.0f : 0.0f, 0f, false);
        }

        /// <summary>
        /// The steering slider receives the raw steer position, while CalculateDegreeRotationValue
        /// also writes the degree text as a side effect. RPM is written only when available, but
        /// speed is read without an availability check.
        /// </summary>
        private void LoadMainSlidersTelemetry(HDES_PI_VehicleTelemetry.MainSliders indicators)
        {
            indicators.DegreeRotationSlider.value = CalculateDegreeRotationValue(indicators.DegreeRotationText);

            if (_globalTelemetryService.TryGetValue(TelemetryId.RpmNormalized, out value))
            {
                indicators.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);
            }

            if (_globalTelemetryService.TryGetValue(TelemetryId.MotorRotation, out value))
            {
                indicators.RPMValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.MotorRotation));
            }

            indicators.SpeedSlider.value = _globalTelemetryService.GetValue(TelemetryId.VelocityNormalized);
            indicators.SpeedValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.Velocity));

        }

        /// <summary>
        /// Every image here lights on a nonzero value except the belt, which lights while its value
        /// is 0.
        /// </summary>
        private void LoadBasicIndicatorsTelemetry(HDES_PI_VehicleTelemetry.MainIndicators indicators)
        {
            indicators.WarningImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.WarningLights) != 0) ? 1.0f : 0.0f, 0f, false);
            indicators.PositionBeamImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.PositionLights) != 0) ? 1.0f : 0.0f, 0f, false);
            indicators.FrontFogImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.FrontFogLights) != 0) ? 1.0f : 0.0f, 0f, false);
            indicators.BeltImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Belt) != 0) ? 0.0f : 1.0f, 0f, false);
            indicators.BrakeImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.HandBrake) != 0) ? 1.0f : 0.0f, 0f, false);
            indicators.WiperImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.WindshieldWipers) != 0) ? 1.0f : 0.0f, 0f, false);
        }
        
        /// <summary>
        /// This is the reduced set used by the mine panel, with no position or fog images. Only the
        /// handbrake is guarded by an availability check, so a missing reading keeps the brake
        /// image's last state.
        /// </summary>
        private void LoadBasicMSIndicatorsTelemetry(HDES_PI_VehicleTelemetry.MainMSIndicators indicators)
        {
            indicators.WarningImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.WarningLights) != 0) ? 1.0f : 0.0f, 0, false);
            indicators.BeltImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Belt) != 0) ? 0.0f : 1.0f, 0, false);
            if (_globalTelemetryService.TryGetValue(TelemetryId.HandBrake, out value))
            {
                indicators.BrakeImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.HandBrake) != 0) ? 1.0f : 0.0f, 0, false);
            }
            indicators.WiperImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.WindshieldWipers) != 0) ? 1.0f : 0.0f, 0, false);
        }

        /// <summary>
        /// Resets the shared indicator group to fully hidden at once, ready for the per-frame
        /// updates to fade images in.
        /// </summary>
        private void LoadInitialBasicIndicatorsTelemetry(HDES_PI_VehicleTelemetry.MainIndicators indicators)
        {
            indicators.WiperImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.WarningImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.PositionBeamImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.FrontFogImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.BrakeImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.BeltImage.CrossFadeAlpha(0.0f, 0.0f, false);
        }

        /// <summary>
        /// Instantly hides all five technology images; LoadOnboardTechnologiesTelemetry sets them
        /// again on each frame.
        /// </summary>
        private void LoadInitialOnboardTechnologiesTelemetry(HDES_PI_VehicleTelemetry.OnboardTechnologies indicators)
        {
            indicators.ESPImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.ESPRunningImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.ABSImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.ASRImage.CrossFadeAlpha(0.0f, 0.0f, false);
            indicators.ASRRunningImage.CrossFadeAlpha(0.0f, 0.0f, false);
        }

        private void LoadSnowplowTelemetry()
        {
            // The retarder reading is printed with the default float formatting, without a fixed
            // number of decimals.
            telemetryDescriptor.SnowplowPanel.RetarderText.text = _globalTelemetryService.GetValue(TelemetryId.Retarder).ToString();
            LoadBasicIndicatorsTelemetry(telemetryDescriptor.SnowplowPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.SnowplowPanel.OnboardTechnologiesImages);

            telemetryDescriptor.SnowplowPanel.ShovelHeightSlider.value = _globalTelemetryService.GetValue(TelemetryId.ShovelHeight);
            // The slider receives the raw height, but the text shows negative heights as 0. For
            // example, -0.12 displays "0.00" and 0.456 displays "0.46".
            telemetryDescriptor.SnowplowPanel.ShovelHeightText.text = string.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.ShovelHeight) < 0f) ? 0f : _globalTelemetryService.GetValue(TelemetryId.ShovelHeight));

            telemetryDescriptor.SnowplowPanel.TurningShovel1Slider.value = _globalTelemetryService.GetValue(TelemetryId.LeftShovelAngle);
            telemetryDescriptor.SnowplowPanel.TurningShovel1Text.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.LeftShovelAngle));

            // When a second shovel slider exists, the first shovel text written just above is
            // replaced by a combined left/right reading with one decimal each. For example, 12.34
            // and -5.67 become "12.3/-5.7".
            if (ObjectUtil.IsNotNull(telemetryDescriptor.SnowplowPanel.TurningShovel2Slider))
            {
                telemetryDescriptor.SnowplowPanel.TurningShovel2Slider.value = _globalTelemetryService.GetValue(TelemetryId.RightShovelAngle);
                telemetryDescriptor.SnowplowPanel.TurningShovel1Text.text = string.Format("{0:0.0}", _globalTelemetryService.GetValue(TelemetryId.LeftShovelAngle)) + "/" + string.Format("{0:0.0}", _globalTelemetryService.GetValue(TelemetryId.RightShovelAngle));
            }

            telemetryDescriptor.SnowplowPanel.SaltSpreaderSlider.value = _globalTelemetryService.GetValue(TelemetryId.AmountOfSalt);
            telemetryDescriptor.SnowplowPanel.SaltSpreaderText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.AmountOfSalt));

            // These three snowplow images each light on any nonzero reading of their own telemetry
            // id.
            telemetryDescriptor.SnowplowPanel.BeaconLightImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.RotaryLight) != 0) ? 1.0f : 0.0f, 0f, false);
            telemetryDescriptor.SnowplowPanel.FloatingModeImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.FloatingMode) != 0) ? 1.0f : 0.0f, 0f, false);
            telemetryDescriptor.SnowplowPanel.SpreaderSystemImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.SaltSpread) != 0) ? 1.0f : 0.0f, 0f, false);
        }

        private void LoadTruckTelemetry()
        {
            // The trailer-door image fades over 0.4 seconds, while the truck's other images switch
            // at once.
            telemetryDescriptor.TruckPanel.OpenningBoxImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.TrailerDoor) != 0) ? 1.0f : 0.0f, 0.4f, false);
            telemetryDescriptor.TruckPanel.RetarderText.text = _globalTelemetryService.GetValue(TelemetryId.Retarder).ToString();
            telemetryDescriptor.TruckPanel.DifferentialLockImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.DifferentialLock) != 0) ? 1.0f : 0.0f, 0f, false);

            LoadBasicIndicatorsTelemetry(telemetryDescriptor.TruckPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.TruckPanel.OnboardTechnologiesImages);
            LoadMainSlidersTelemetry(telemetryDescriptor.TruckPanel.BasicSliders);
        }

        private void LoadBusTelemetry()
        {
            // One door image covers all bus doors: it lights if either the front door or the back
            // doors reading is nonzero.
            telemetryDescriptor.BusPanel.DoorImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.BusFrontDoor) != 0 || _globalTelemetryService.GetValue(TelemetryId.BusBackDoors) != 0) ? 1.0f : 0.0f, 0f, false);
            telemetryDescriptor.BusPanel.RetarderText.text = _globalTelemetryService.GetValue(TelemetryId.Retarder).ToString();
            telemetryDescriptor.BusPanel.RampImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.ExtendedRamp) != 0) ? 1.0f : 0.0f, 0f, false);

            LoadBasicIndicatorsTelemetry(telemetryDescriptor.BusPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.BusPanel.OnboardTechnologiesImages);
            LoadMainSlidersTelemetry(telemetryDescriptor.BusPanel.BasicSliders);
        }

        private void LoadCarTelemetry()
        {
            LoadBasicIndicatorsTelemetry(telemetryDescriptor.CarPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.CarPanel.OnboardTechnologiesImages);

            LoadMainSlidersTelemetry(telemetryDescriptor.CarPanel.BasicSliders);
        }

        /// <summary>
        /// The motorbike updates only its sliders, a neutral light and ABS; it uses neither the
        /// shared indicator group nor the shared technology group.
        /// </summary>
        private void LoadMotorbikeTelemetry()
        {

            LoadMainSlidersTelemetry(telemetryDescriptor.MotorbikePanel.BasicSliders);

            // Neutral is shown when the gear reading truncates to 0, so values between -1 and 1,
            // such as 0.6, also count as neutral. The fade lasts 0.4 seconds.
            telemetryDescriptor.MotorbikePanel.NeutralImage.CrossFadeAlpha((int)(_globalTelemetryService.GetValue(TelemetryId.GearShift)) == 0 ? 1.0f : 0.0f, 0.4f, false);
            // Repeats the ABS rule of the shared technology group: the image shows only while ABS
            // reads 0.
            telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ABSImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Abs) != 0) ? 0.0f : 1.0f, 0f, false);
        }

        private void LoadPickupTelemetry()
        {
            LoadBasicIndicatorsTelemetry(telemetryDescriptor.PickupPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.PickupPanel.OnboardTechnologiesImages);

            // The pickup writes RPM directly, without the availability checks used in
            // LoadMainSlidersTelemetry.
            telemetryDescriptor.PickupPanel.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);
            telemetryDescriptor.PickupPanel.RPMValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.MotorRotation));

            telemetryDescriptor.PickupPanel.RotaryLight.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.RotaryLight) != 0) ? 1.0f : 0, 0f, false);
            telemetryDescriptor.PickupPanel.TwoH.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.TwoH) != 0) ? 1.0f : 0, 0f, false);
            telemetryDescriptor.PickupPanel.FourH.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.FourH) != 0) ? 1.0f : 0, 0f, false);
            telemetryDescriptor.PickupPanel.FourL.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.FourL) != 0) ? 1.0f : 0, 0f, false);
            telemetryDescriptor.PickupPanel.DifferentialBlock.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.DifferentialLock) != 0) ? 1.0f : 0, 0f, false);

            // Roll and pitch drive their sliders with the raw value. The texts add a degree sign,
            // so 3.456 shows "3.46º".
            telemetryDescriptor.PickupPanel.Rolling.value = _globalTelemetryService.GetValue(TelemetryId.Rolling);
            telemetryDescriptor.PickupPanel.RollingValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.Rolling)) + "º";
            telemetryDescriptor.PickupPanel.Pitching.value = _globalTelemetryService.GetValue(TelemetryId.Pitching);
            telemetryDescriptor.PickupPanel.PitchingValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.Pitching)) + "º";
        }

        private void LoadMineSimTelemetry()
        {
            // The retarder text refreshes only while a HandBrake reading is available; otherwise
            // it keeps its previous text.
            if (_globalTelemetryService.TryGetValue(TelemetryId.HandBrake, out value))
            {
                telemetryDescriptor.MineSimPanel.RetarderText.text = _globalTelemetryService.GetValue(TelemetryId.Retarder).ToString();
            }

            LoadBasicMSIndicatorsTelemetry(telemetryDescriptor.MineSimPanel.BasicIndicatorsImages);
            LoadMainSlidersTelemetry(telemetryDescriptor.MineSimPanel.BasicSliders);
        }


        private void LoadMaqSimTelemetry()
        {

        }

        private void LoadBasicMQIndicatorsTelemetry()
        {

        }

        /// <summary>
        /// Shows forklift telemetry. The texts give lift and side shift in cm and tilt in degrees.
        /// The fork images are moved and rotated from rescaled readings, and the tilt image's fill
        /// is derived from the lift image's resulting position. Status lights come last.
        /// </summary>
        private void LoadLogSimTelemetry()
        {
            LoadMainSlidersTelemetry(telemetryDescriptor.LogSimPanel.MainSliders);
            telemetryDescriptor.LogSimPanel.MainIndicators.BeltImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Belt) != 0) ? 0.0f : 1.0f, 0f, false);

            int gearBoxGear = (int)_globalTelemetryService.GetValue(TelemetryId.AutomaticGear);

            // The lift and side-shift readings are multiplied by 100 for the cm text. For example,
            // 0.35 displays "35.0 cm".
            telemetryDescriptor.LogSimPanel.ForkElements.ForkLiftText.text = string.Format("{0:0.0} cm", _globalTelemetryService.GetValue(TelemetryId.ForkLift) * 100f);
            telemetryDescriptor.LogSimPanel.ForkElements.ForkTiltText.text = string.Format("{0:0.0} º", _globalTelemetryService.GetValue(TelemetryId.ForkTilt));
            telemetryDescriptor.LogSimPanel.ForkElements.SideShiftText.text = string.Format("{0:0.0} cm", _globalTelemetryService.GetValue(TelemetryId.ForkSideshift) * 100f);
            telemetryDescriptor.LogSimPanel.ForkElements.LoadsMovedText.text = _globalTelemetryService.GetValue(TelemetryId.CargosMoved).ToString();

            // Each call to MathUtils.Scale takes the reading, then its source range, then the
            // panel range from the descriptor. Tilt and lift use the range limits in
            // TelemetryIdInfo, while side shift takes both ranges from the descriptor.
            float forkTiltValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForkTilt), TelemetryIdInfo.ForkTiltMinValue, TelemetryIdInfo.ForkTiltMaxValue, telemetryDescriptor.LogSimPanel.ForkElements.TiltMinValue, telemetryDescriptor.LogSimPanel.ForkElements.TiltMaxValue);
            float forkLiftValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForkLift), TelemetryIdInfo.ForkLiftMinValue, TelemetryIdInfo.ForkLiftMaxValue, telemetryDescriptor.LogSimPanel.ForkElements.LiftMinValue, telemetryDescriptor.LogSimPanel.ForkElements.LiftMaxValue);
            float forkSideShiftValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForkSideshift), telemetryDescriptor.LogSimPanel.ForkElements.LeftRightMinValue, telemetryDescriptor.LogSimPanel.ForkElements.LeftRightMaxValue, telemetryDescriptor.LogSimPanel.ForkElements.LeftRightImageMinValue, telemetryDescriptor.LogSimPanel.ForkElements.LeftRightImageMaxValue);


            // Only the axis that carries the reading changes: side shift moves the image along x
            // and keeps its y, while lift moves its image along y and keeps its x.
            telemetryDescriptor.LogSimPanel.ForkElements.ForkSideShiftImage.rectTransform.anchoredPosition = new Vector2(forkSideShiftValue, telemetryDescriptor.LogSimPanel.ForkElements.ForkSideShiftImage.rectTransform.anchoredPosition.y);
            telemetryDescriptor.LogSimPanel.ForkElements.ForkLiftImage.rectTransform.anchoredPosition = new Vector2(telemetryDescriptor.LogSimPanel.ForkElements.ForkLiftImage.rectTransform.anchoredPosition.x, forkLiftValue);

            telemetryDescriptor.LogSimPanel.ForkElements.ForkTiltImage.rectTransform.rotation = Quaternion.Euler(Vector3.forward * forkTiltValue);
            // This must come after the lift image is moved above, because it reads that image's
            // new local y. The fill is (lift local y + lift height) / tilt height. For example, y
            // -20, height 40 and tilt height 80 give 20/80 = 0.25. If the minimum fill is 0.3, the
            // result is raised to 0.3; there is no upper limit.
            float fillAmount = (telemetryDescriptor.LogSimPanel.ForkElements.ForkLiftImage.rectTransform.localPosition.y + telemetryDescriptor.LogSimPanel.ForkElements.ForkLiftImage.rectTransform.sizeDelta.y) / telemetryDescriptor.LogSimPanel.ForkElements.ForkTiltImage.rectTransform.sizeDelta.y;
            float fillAmountFinal = fillAmount < telemetryDescriptor.LogSimPanel.ForkElements.ForkTiltImageFillAmountMinValue ? telemetryDescriptor.LogSimPanel.ForkElements.ForkTiltImageFillAmountMinValue : fillAmount;
            telemetryDescriptor.LogSimPanel.ForkElements.ForkTiltImage.fillAmount = fillAmountFinal;


            // Sets the lift text's world rotation to none on each frame, so the text stays level
            // whatever rotation its parents carry.
            telemetryDescriptor.LogSimPanel.ForkElements.ForkLiftText.rectTransform.rotation = Quaternion.identity;

            telemetryDescriptor.LogSimPanel.RotaryLightImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.RotaryLight) != 0) ? 1.0f : 0.0f, 0f, false);
            telemetryDescriptor.LogSimPanel.TurtleModeImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.TurtleMode) != 0) ? 1.0f : 0.0f, 0f, false);
            telemetryDescriptor.LogSimPanel.FrontWorkLights.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.FrontWorkLights) != 0) ? 1.0f : 0.0f, 0f, false);
            telemetryDescriptor.LogSimPanel.BackWorkLights.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.RearWorkLights) != 0) ? 1.0f : 0.0f, 0f, false);
        }

        /// <summary>
        /// Shows excavator telemetry through the element group cached at initialization. It sets
        /// the status images, RPM and speed, and the load and unload texts. It then shows the swing
        /// angle in a top view and rotates the boom, arm and bucket images. Finally it snaps three
        /// measuring indicators to reference points and converts their positions into cm readings.
        /// </summary>
        private void LoadMaqSimExcavatorTelemetry()
        {
            _excavatorDescriptorElements.BeltImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Belt) != 0) ? 0f : 1.0f, 0f, false);
            // The rabbit and turtle images are opposites: the rabbit shows only while TurtleMode
            // reads 0.
            _excavatorDescriptorElements.RabbitImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.TurtleMode) != 0) ? 0f : 1.0f, 0f, false);
            // These readings are passed straight in as alpha, so 1 shows the image, 0 hides it,
            // and values in between give partial opacity.
            _excavatorDescriptorElements.TurtleModeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.TurtleMode), 0f, false);
            _excavatorDescriptorElements.WorkLightsImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FrontWorkLights), 0f, false);
            _excavatorDescriptorElements.OverRunImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.IdleMode), 0f, false);

            if (_globalTelemetryService.TryGetValue(TelemetryId.RpmNormalized, out value))
            {
                _excavatorDescriptorElements.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);
            }

            if (_globalTelemetryService.TryGetValue(TelemetryId.MotorRotation, out value))
            {
                _excavatorDescriptorElements.RPMValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.MotorRotation));
            }

            _excavatorDescriptorElements.SpeedSlider.value = _globalTelemetryService.GetValue(TelemetryId.VelocityNormalized);
            _excavatorDescriptorElements.SpeedValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.Velocity));
            // The load and unload readings are printed as the service returns them, with a unit
            // suffix and no scaling or rounding.
            _excavatorDescriptorElements.LoadValueText.text = string.Format("{0}", _globalTelemetryService.GetValue(TelemetryId.LoadLevel) + " %");
            _excavatorDescriptorElements.UnloadValueText.text = string.Format("{0}", _globalTelemetryService.GetValue(TelemetryId.SandUnloaded) + " t");

            // The swing reading goes through MathUtils.GetDecimalPart with argument 2 before it is
            // mapped to degrees.
            float rotationValue = MathUtils.GetDecimalPart(_globalTelemetryService.GetValue(TelemetryId.BLSwingPosition), 2);
            // The mapping has two branches. At or above the initial position the result is max ×
            // value; below it, the result is (min − value + 1) × max. For example, with max 360,
            // initial 0.5 and min 0, a value of 0.75 gives 270, and a value of 0.25 gives (0 −
            // 0.25 + 1) × 360 = 270.
            float rotationDegrees = rotationValue >= _excavatorDescriptorElements.HighViewRotationImageInitialPosition ? _excavatorDescriptorElements.HighViewRotationMaxValue * rotationValue : ((_excavatorDescriptorElements.HighViewRotationMinValue - rotationValue) + 1) * _excavatorDescriptorElements.HighViewRotationMaxValue;
            // The text shows the angle truncated toward zero, so 269.9 shows "269". The image
            // below uses the unrounded, negated angle.
            int degreesValue = (int)rotationDegrees;

            _excavatorDescriptorElements.RotationDegreesValueText.text = string.Format("{0}", degreesValue);
            _excavatorDescriptorElements.HighViewRotationImage.rectTransform.localEulerAngles = Vector3.forward * -rotationDegrees;


            float plumeValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBoomPosition), _excavatorDescriptorElements.BoomRotationMinValue, _excavatorDescriptorElements.BoomRotationMaxValue, _excavatorDescriptorElements.PlumeRotationMinValue, _excavatorDescriptorElements.PlumeRotationMaxValue);
            _excavatorDescriptorElements.PlumeImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * plumeValue);

            // The arm and rear-bucket images rotate from Scale results whose source ranges begin
            // at the descriptor's initial values rather than its minimums.
            float armValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLStickPosition), _excavatorDescriptorElements.ArmRotationInitialValue, _excavatorDescriptorElements.ArmRotationMaxValue, _excavatorDescriptorElements.ArmRotationMinValue, _excavatorDescriptorElements.ArmRotationMaxValue);
            _excavatorDescriptorElements.ArmImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * armValue);

            float rearBucketImageRotationValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBucketPosition), _excavatorDescriptorElements.RearBucketPositionInitialValue, _excavatorDescriptorElements.RearBucketPositionMaxValue, _excavatorDescriptorElements.RearBucketRotationMinValue, _excavatorDescriptorElements.RearBucketRotationMaxValue);
            _excavatorDescriptorElements.RearBucketImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rearBucketImageRotationValue);

            // Opening is multiplied by 270 and truncated for the cm text, so 0.5 gives "135 cm".
            // The text's world rotation is then reset so it stays level as the bucket rotates.
            int bucketOpeningValue = (int)(_globalTelemetryService.GetValue(TelemetryId.BucketOpening) * 270);
            _excavatorDescriptorElements.BucketOpeningValueText.text = string.Format("{0}", bucketOpeningValue + " cm");
            _excavatorDescriptorElements.BucketOpeningValueText.rectTransform.rotation = Quaternion.identity;
            // Here the opening is rescaled from 0–1 into the descriptor's opening range for the
            // front-bucket rotation.
            float frontBucketImageRotationValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BucketOpening), 0f, 1f, _excavatorDescriptorElements.BucketOpeningMinValue, _excavatorDescriptorElements.BucketOpeningMaxValue);
            _excavatorDescriptorElements.FrontBucketImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * frontBucketImageRotationValue);

            // Snaps each indicator onto its reference point in world space, with z forced to 0.
            // The lowest and highest point indicators keep their own x and take the y of their
            // references. The length indicator keeps its y and takes the x of the highest-point
            // reference. This must happen before the anchoredPosition values are read below,
            // because those values are what turn into cm.
            Vector3 worldPosition = Vector3.one;
            Vector3 bucketHighestPointReferenceWorldPosition = _excavatorDescriptorElements.BucketHighestPointReference.position;
            RectTransform bucketLowestPointRectTransform = _excavatorDescriptorElements.BucketLowestPointIndicator.rectTransform;
            worldPosition.x = bucketLowestPointRectTransform.position.x;
            worldPosition.y = _excavatorDescriptorElements.BucketLowestPointReference.position.y;
            worldPosition.z = 0f;
            bucketLowestPointRectTransform.position = worldPosition;
            RectTransform bucketHighestPointRectTransform = _excavatorDescriptorElements.BucketHighestPointIndicator.rectTransform;
            worldPosition.x = bucketHighestPointRectTransform.position.x;
            worldPosition.y = bucketHighestPointReferenceWorldPosition.y;
            bucketHighestPointRectTransform.position = worldPosition;
            RectTransform lengthRectTransform = _excavatorDescriptorElements.LengthIndicator.rectTransform;
            worldPosition.x = bucketHighestPointReferenceWorldPosition.x;
            worldPosition.y = lengthRectTransform.position.y;
            lengthRectTransform.position = worldPosition;

            // The snapped y position is rescaled and truncated to whole cm. The lowest point below
            // uses the same descriptor ranges as the highest point.
            float bucketHighestPointValue = MathUtils.Scale(bucketHighestPointRectTransform.anchoredPosition.y, _excavatorDescriptorElements.BucketHighestPointMinValue, _excavatorDescriptorElements.BucketHighestPointMaxValue, _excavatorDescriptorElements.BucketHighestPointAligmentMinValue, _excavatorDescriptorElements.BucketHighestPointAligmentMaxValue);
            _excavatorDescriptorElements.BucketHighestPointValueText.text = string.Format("{0}", (int)bucketHighestPointValue + " cm");

            float bucketLowestPointValue = MathUtils.Scale(bucketLowestPointRectTransform.anchoredPosition.y, _excavatorDescriptorElements.BucketHighestPointMinValue, _excavatorDescriptorElements.BucketHighestPointMaxValue, _excavatorDescriptorElements.BucketHighestPointAligmentMinValue, _excavatorDescriptorElements.BucketHighestPointAligmentMaxValue);
            _excavatorDescriptorElements.BucketLowestPointValueText.text = string.Format("{0}", (int)bucketLowestPointValue + " cm");

            // Length comes from the snapped x position, rescaled with its own ranges and truncated
            // to whole cm.
            float lenghtValue = MathUtils.Scale(lengthRectTransform.anchoredPosition.x, _excavatorDescriptorElements.LengthMinValue, _excavatorDescriptorElements.LengthMaxValue, _excavatorDescriptorElements.LengthAligmentMinValue, _excavatorDescriptorElements.LengthAligmentMaxValue);
            _excavatorDescriptorElements.LengthValueText.text = string.Format("{0}", (int)lenghtValue + " cm");

        }

        /// <summary>
        /// Shows dump-truck telemetry. Several images take their readings directly as alpha. The
        /// auto-speed mode picks between the retarder and cruise images, and the gear shows as an
        /// enum name. The bucket is rotated from its dump position, and its height indicator is
        /// snapped to a reference point before its cm value is read.
        /// </summary>
        private void LoadMaqSimDumperTelemetry()
        {
            telemetryDescriptor.MaqSimDumperPanel.FloatingBucketImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FloatingMode), 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.BeltImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.Belt) != 0) ? 0f : 1.0f, 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.ParkingBrakeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HandBrake), 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.LoadingBrakeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.LoadDumpBrake), 0f, false);

            // The float reading is cast to the controller's auto-speed mode. Only the Retarder and
            // Cruise modes light an image, and the two are never lit together.
            VPDieselElectricController.AutoSpeedMode autoSpeedMode = (VPDieselElectricController.AutoSpeedMode)_globalTelemetryService.GetValue(TelemetryId.AutoSpeedMode);
            telemetryDescriptor.MaqSimDumperPanel.AutoRetarderImage.CrossFadeAlpha(autoSpeedMode == VPDieselElectricController.AutoSpeedMode.Retarder ? 1.0f : 0f, 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.CruiseSpeedImage.CrossFadeAlpha(autoSpeedMode == VPDieselElectricController.AutoSpeedMode.Cruise ? 1.0f : 0f, 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.WorkLightsImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FrontWorkLights), 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.WarningImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WarningLights), 0f, false);


            int gearBoxGear = (int)_globalTelemetryService.GetValue(TelemetryId.AutomaticGear);
            // Prints the gear's enum name. If a value has no matching member, the enum's ToString
            // gives the number instead.
            telemetryDescriptor.MaqSimDumperPanel.GearText.text = ((GearboxAutomaticGear)gearBoxGear).ToString();


            if (_globalTelemetryService.TryGetValue(TelemetryId.RpmNormalized, out value))
            {
                telemetryDescriptor.MaqSimDumperPanel.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);
            }

            if (_globalTelemetryService.TryGetValue(TelemetryId.MotorRotation, out value))
            {
                telemetryDescriptor.MaqSimDumperPanel.RPMValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.MotorRotation));
            }

            telemetryDescriptor.MaqSimDumperPanel.SpeedSlider.value = _globalTelemetryService.GetValue(TelemetryId.VelocityNormalized);
            telemetryDescriptor.MaqSimDumperPanel.SpeedValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.Velocity));
            // Load level is scaled by 100 and truncated, so 0.734 shows "73 %".
            int loadlevelValue = (int)(_globalTelemetryService.GetValue(TelemetryId.LoadLevel) * 100);
            telemetryDescriptor.MaqSimDumperPanel.LoadValueText.text = string.Format("{0}", loadlevelValue + " %");
            telemetryDescriptor.MaqSimDumperPanel.UnloadValueText.text = string.Format("{0}", _globalTelemetryService.GetValue(TelemetryId.SandUnloaded) + " t");


            float bucketValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.DumpPosition), 0f, 1f, telemetryDescriptor.MaqSimDumperPanel.BucketRotationMinValue, telemetryDescriptor.MaqSimDumperPanel.BucketRotationMaxValue);
            telemetryDescriptor.MaqSimDumperPanel.BucketSideView.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * bucketValue);
            // Dump position is multiplied by 51 and truncated for the degree text, so 0.5 shows
            // "25 º". The image rotation instead rescales the 0–1 reading into the descriptor's
            // rotation range.
            int bucketRotationIndication = (int)(_globalTelemetryService.GetValue(TelemetryId.DumpPosition) * 51);
            telemetryDescriptor.MaqSimDumperPanel.BucketRotationValueText.text = string.Format("{0}", bucketRotationIndication + " º");

            // Moves the highest-point indicator and the bucket front to the y of the reference
            // point, each keeping its own x, with z at 0. The height text below reads the
            // indicator's anchoredPosition after this move.
            Vector3 worldPosition = Vector3.one;
            worldPosition.z = 0f;
            Vector3 bucketHighestPointReferenceWorldPosition = telemetryDescriptor.MaqSimDumperPanel.BucketHighestPointReference.position;
            RectTransform bucketHighestPointRectTransform = telemetryDescriptor.MaqSimDumperPanel.BucketHighestPointIndicator.rectTransform;
            RectTransform bucketFrontRectTransform = telemetryDescriptor.MaqSimDumperPanel.BucketFront.rectTransform;
            worldPosition.x = bucketHighestPointRectTransform.position.x;
            worldPosition.y = bucketHighestPointReferenceWorldPosition.y;
            bucketHighestPointRectTransform.position = worldPosition;
            worldPosition.x = bucketFrontRectTransform.position.x;
            worldPosition.y = bucketHighestPointReferenceWorldPosition.y;
            bucketFrontRectTransform.position = worldPosition;

            // The source range is the height minimum to maximum and the target range is the
            // initial value to the same maximum; the result is truncated to whole cm.
            float bucketHeightValue = MathUtils.Scale(bucketHighestPointRectTransform.anchoredPosition.y, telemetryDescriptor.MaqSimDumperPanel.BucketHeightMinValue, telemetryDescriptor.MaqSimDumperPanel.BucketHeightMaxValue, telemetryDescriptor.MaqSimDumperPanel.BucketHeightInitialValue, telemetryDescriptor.MaqSimDumperPanel.BucketHeightMaxValue);
            telemetryDescriptor.MaqSimDumperPanel.BucketHeightIndicatorValueText.text = string.Format("{0}", (int)bucketHeightValue + " cm");
        }

        /// <summary>
        /// 360º = 900 degreeRotation
        /// 10º = (900/360) * 10 = 25 degreeRotation
        /// </summary>
        /// <param name="degreeText"></param>
        /// <returns></returns>
        private float CalculateDegreeRotationValue(Text degreeText)
        {
            // 900 is the fallback when no VehicleInfo is available.
            int steeringWheel = 900;

            if (ObjectUtil.IsNotNull(_globalTelemetryService.VehicleInfo))
            {
                steeringWheel = _globalTelemetryService.VehicleInfo.steeringWheel;
            }

            // Maps a steer position from −1..1 onto −steeringWheel..+steeringWheel. With 900 and a
            // steer of 0.5: (0.5+1)/2 = 0.75, then 1800 × 0.75 = 1350, then 1350 − 900 = 450,
            // shown as "450.00º". The method returns the raw steer position, not the degrees, so
            // the slider keeps the service's range.
            float st = _globalTelemetryService.GetValue(TelemetryId.SteerPosition);
            st = (st + 1) / 2; //conversion a 0-1
            st = (steeringWheel * 2) * st;       //conversion al grado indicado en graphpad

            st = st - steeringWheel;
            degreeText.text = string.Format("{0:0.00}", st) + "º";
            return _globalTelemetryService.GetValue(TelemetryId.SteerPosition);
        }

        /// <summary>
        /// Runs when the scene's telemetry service reports ready, and activates the panel if the
        /// other conditions in CheckTelemetryActivation now hold.
        /// </summary>
        private void OnTelemetryServiceReady()
        {
            CheckTelemetryActivation();
        }

        /// <summary>
        /// Matches OnDisable: updates stop and the panel goes back to dimmed and non-interactive.
        /// It comes back only through another successful CheckTelemetryActivation.
        /// </summary>
        private void OnExitSimulation()
        {
            _telemetryEnable = false;
            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootPanel))
            {
                telemetryDescriptor.RootPanel.alpha = 0.5f;
                telemetryDescriptor.RootPanel.blocksRaycasts = false;
                telemetryDescriptor.RootPanel.interactable = false;
            }
        }
    }
}
