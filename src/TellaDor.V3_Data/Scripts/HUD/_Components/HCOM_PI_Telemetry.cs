/*
 * Builds a vehicle-specific telemetry panel inside the descriptor's canvas group, then creates and
 * shows the HUD components its descriptors map to. The inputs arrive by separate routes. The event
 * hub delivers the vehicle service, and the code may then wait for its remote vehicle. In Replay
 * mode the HUD data is looked up in the vehicle database by the replay session's vehicle key,
 * possibly after the session info finishes loading. Every route ends in LoadVehicleTelemetryPanel,
 * which returns early until all inputs are present and builds at most once while _loaded is set.
 * Leaving the simulation clears _loaded and the HUD data, so the next entry rebuilds the panel.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Debugger;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Replay;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using TellaDor.QUAVIVEL;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace TellaDor.HUD
{
    public class HCOM_PI_Telemetry : AbstractHComponent
    {
        private IContextService _contextService;
        private HDES_PI_Telemetry telemetryDescriptor;
        private GlobalOrchestratorFromList _globalOrchestrator;
        private IEventHUB _eventHub;
        private IVehicleService _vehicleService;
        private DiContainer _container;
        private ISimulatorModes _simulatorModes;
        private IGlobalTelemetryService _globaGlobalTelemetryService;
        private IVehicleDatabaseService _vehicleDb;
        private ReplayFileManager _replayFile;
        /// <summary>
        /// Keys are descriptor type names as given by Type.ToString(). Values are comma-separated
        /// component type names, each resolved through Type.GetType.
        /// </summary>
        [Inject(Id = "descriptorsToComponents")]
        protected Dictionary<String, String> DescriptorToComponent;

        private Subscription<IVehicleService> _vehicleSubscription;
        /// <summary>
        /// Keeps a repeated Initialize from subscribing to the event hub twice. OnDestroy clears
        /// it.
        /// </summary>
        private bool _subscribed;
        private bool _loaded;
        private HUDVehicleData _hudVehicleData;

        [Inject]
        private void Initialize(
            IConfiguration configuration,
            IContextService contextService,
            GlobalOrchestratorFromList globalOrchestrator,
            IEventHUB eventHub,
            DiContainer container,
            ISimulatorModes simulatorModes,
            IGlobalTelemetryService gloaGlobalTelemetryService,
            IVehicleDatabaseService vehicleDb,
            ReplayFileManager replayFile)
        {
            _contextService = contextService;
            _globalOrchestrator = globalOrchestrator;
            _eventHub = eventHub;
            _container = container;
            _simulatorModes = simulatorModes;
            _globaGlobalTelemetryService = gloaGlobalTelemetryService;
            _vehicleDb = vehicleDb;
            _replayFile = replayFile;
            _globalOrchestrator.OnGoToSimulationEvent += OnEnterSimulation;
            _globalOrchestrator.OnBackFromSimulationEvent += OnExitSimulation;
            _hudVehicleData = null;
            if (!_subscribed)
            {
                // The subscription handle is kept so OnDestroy can unsubscribe it.
                _subscribed = true;
                _vehicleSubscription = _eventHub.Subscribe<IVehicleService>(OnReadyVehicleService);
            }
        }

        /// <summary>
        /// If no remote vehicle exists yet, loading is deferred to OnRemoteVehicle; otherwise it is
        /// tried at once.
        /// </summary>
        private void OnReadyVehicleService(IVehicleService obj)
        {
            _vehicleService = obj;
            if (_vehicleService.RemoteMotorVehicle == null)
            {
                _vehicleService.OnRemoteVehicle += OnRemoteVehicle;
            }
            else
            {
                LoadVehicleTelemetryPanel();
            }
        }

        /// <summary>
        /// Holds the components created by the latest build and is cleared at the start of each
        /// build.
        /// </summary>
        private readonly List<AbstractHComponent> componentsToShow = new List<AbstractHComponent>();
        private void LoadVehicleTelemetryPanel()
        {
            // In Replay, nothing is built while no file exists at the path stored in the
            // TelemetryFilePath context variable.
            if (_subscribed && _simulatorModes.Mode == Mode.Replay && !ReplayFileManager.Exists(_contextService.GetVariableValue<String>("TelemetryFilePath")))
            {
                return;
            }
            // Returns if the panel is already built, or if there is neither a vehicle service nor
            // HUD data. It also returns if the telemetry service is missing, the component is
            // inactive, or Replay has no HUD data yet. A later trigger retries.
            if (_loaded || (ObjectUtil.IsNull(_vehicleService) && ObjectUtil.IsNull(_hudVehicleData)) || ObjectUtil.IsNull(_globaGlobalTelemetryService) || !isActiveAndEnabled
                || (_simulatorModes.Mode == Mode.Replay && ObjectUtil.IsNull(_hudVehicleData)))
            {
               return;
            }
            // Set before building so later triggers, such as OnEnable, OnEnterSimulation,
            // OnRemoteVehicle or OnSessionInfoLoaded, do not add a second panel.
            _loaded = true;

            // Outside Replay the HUD data comes from the vehicle service; in Replay it was already
            // set from the vehicle database.
            if(_simulatorModes.Mode != Mode.Replay)
            {
                _hudVehicleData = _vehicleService.RemoteStaticInfo.HudData;
            }
            (_globaGlobalTelemetryService as GlobalTelemetryService).VehicleInfo = _hudVehicleData;
            // DestroyImmediate removes whatever sits at child index 0 right away, so the new panel
            // takes its place in the hierarchy.
            DestroyImmediate(telemetryDescriptor.TelemetryCanvasGroup.transform.GetChild(0).gameObject);

            GameObject _telemetryPanel = _hudVehicleData.telemetryPanel;
            // The prefab's name is used as a Resources path, and the container instantiates it so
            // its injections run.
            GameObject newTelemetryPanel =
                _container.InstantiatePrefabResource(_telemetryPanel.name);

            // Anchors from 0 to 1 with a zero size delta stretch the panel over its parent.
            // SetParent with worldPositionStays false keeps these local values.
            RectTransform rectTransform = newTelemetryPanel.GetComponent<RectTransform>();
            rectTransform.anchorMax = Vector2.one;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.localPosition = Vector3.zero;
            rectTransform.localScale = Vector3.one;
            rectTransform.anchoredPosition = Vector2.zero;
            newTelemetryPanel.transform.SetParent(telemetryDescriptor.TelemetryCanvasGroup.transform, false);

            componentsToShow.Clear();
            var componentsInChildren = newTelemetryPanel.GetComponentsInChildren<AbstractHComponentDescriptor>();
            foreach (var component in componentsInChildren)
            {
                var _descriptor = component.GetType().ToString();
                string _componentName;

                // Descriptors without a mapping are skipped. A value such as "A.X, A.Y" yields two
                // components on the same GameObject, both initialized with this descriptor.
                if (DescriptorToComponent.TryGetValue(_descriptor, out _componentName))
                {
                    var aux = _componentName.Split(',');
                    for (int i = 0; i < aux.Length; i++)
                    {
                        var componentGameObject = (AbstractHComponent) _container.InstantiateComponent(
                            Type.GetType(aux[i].Trim()),
                            component.gameObject);

                        componentGameObject.InitializeComponent(ParentScreen, component);
                        componentsToShow.Add(componentGameObject);
                    }
                }
            }

            // Components are shown only after all of them have been created.
            foreach (AbstractHComponent componentDriver in componentsToShow)
            {
                componentDriver.ShowComponent(_screenData);
            }
        }

        /// <summary>
        /// Unsubscribes first so the handler runs once.
        /// </summary>
        private void OnRemoteVehicle()
        {
            _vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
            LoadVehicleTelemetryPanel();
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            telemetryDescriptor = (HDES_PI_Telemetry) descriptor;
        }

        public override void ShowComponent(object screenData)
        {
            // Left unimplemented by design. This component doesn't require any initialization process
            return;
        }

        private void OnDestroy()
        {
            _vehicleService = null;
            _subscribed = false;
            _eventHub.UnSubscribe<IVehicleService>(_vehicleSubscription);
            if (ObjectUtil.IsNotNull(_globalOrchestrator))
            {
                _globalOrchestrator.OnBackFromSimulationEvent -= OnExitSimulation;
                _globalOrchestrator.OnGoToSimulationEvent -= OnEnterSimulation;
            }
        }

        /// <summary>
        /// In Replay, resolves the HUD data now, or once the session info loads, then tries to
        /// load.
        /// </summary>
        private void OnEnable()
        {
            if (ObjectUtil.IsNotNull(_simulatorModes) && _simulatorModes.Mode == Mode.Replay)
            {
                if (ObjectUtil.IsNull(_replayFile.Session))
                {
                    _replayFile.OnSessionInfoLoaded += OnSessionInfoLoaded;
                }
                else
                {
                    // A vehicle key that is not in the database leaves the HUD data null, so a
                    // Replay load returns early.
                    _hudVehicleData = ObjectUtil.IsNotNull(_vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle)) ? _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;
                }
            }
            LoadVehicleTelemetryPanel();
        }

        private void OnSessionInfoLoaded()
        {
            // One-shot handler: it removes itself before resolving the data.
            _replayFile.OnSessionInfoLoaded -= OnSessionInfoLoaded;
            _hudVehicleData = ObjectUtil.IsNotNull(_vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle)) ? _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;
            LoadVehicleTelemetryPanel();
        }

        /// <summary>
        /// Same resolution as OnEnable, so entering a simulation while already enabled still
        /// triggers a build.
        /// </summary>
        private void OnEnterSimulation()
        {
            if (ObjectUtil.IsNotNull(_simulatorModes) && _simulatorModes.Mode == Mode.Replay)
            {
                if (ObjectUtil.IsNull(_replayFile.Session))
                {
                    _replayFile.OnSessionInfoLoaded += OnSessionInfoLoaded;
                }
                else
                {
                    _hudVehicleData = ObjectUtil.IsNotNull(_vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle)) ? _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;
                }
            }
            LoadVehicleTelemetryPanel();

        }
        /// <summary>
        /// Clearing both values lets the next simulation entry rebuild the panel for whatever
        /// vehicle is current then.
        /// </summary>
        private void OnExitSimulation()
        {
            _loaded = false;
            _hudVehicleData = null;
        }
    }
}
