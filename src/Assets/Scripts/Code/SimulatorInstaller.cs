using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Factories;
using TellaDor.QUAVIVEL;
using TellaDor.Services;
using TellaDor.Services.Audio;
using TellaDor.Services.Locutions;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.Replay;
using TellaDor.Services.Registry;
using TellaDor.Services.TrainingManager;
using TellaDor.Services.VR;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

/// <summary>
/// The composition root of the boot scene: binds the global services and the global orchestrator that starts them,
/// then the scene orchestrator, its plugins in the order that the simulator mode asks for, and the scene services.
/// </summary>
public class SimulatorInstaller : MonoInstaller
{
    public Mode SimulatorMode = Mode.Simulation;

    /// <summary>
    /// Exercise template that a test scene (SceneExerciseConfigurationPlugin) loads.
    /// </summary>
    public string TestExerciseId;

    /// <summary>
    /// The Rewired player whose actions drive the simulator.
    /// </summary>
    public string InputPlayerName = "Automotive";

    /// <summary>
    /// Prefab of the network manager (SimNetworkManager).
    /// </summary>
    public GameObject NetworkManagerPrefab;

    /// <summary>
    /// Prefab of the vehicle database (VehicleDatabaseService with the VehiclePiecesCollection).
    /// </summary>
    public GameObject VehicleDatabasePrefab;

    /// <summary>
    /// Prefab of the infractions that the product enables (Infractions with its detectors), made for each exercise.
    /// </summary>
    public GameObject InfractionsPrefab;

    public override void InstallBindings()
    {
        InstallGlobalServices();
        InstallSceneOrchestrator();
        InstallFlow();
        InstallCore();
        InstallInstructor();
        InstallVehicle();
        InstallReplay();
        InstallResults();
    }

    /// <summary>
    /// The replay and the telemetry: the replay files, their recording in the modes that record and their playback in
    /// Replay mode, the global telemetry that the scene's telemetry service (TelemetryInstaller) joins, the hardware
    /// outputs that it feeds, the replays listed from this or another simulator's folder, and the persistent trace of
    /// the driving events.
    /// </summary>
    private void InstallReplay()
    {
        Container.Bind<ReplayFileManager>().AsSingle();
        if (SimulatorMode == Mode.Replay)
        {
            Container.BindInterfacesAndSelfTo<SceneReplayService>().FromNewComponentOnNewGameObject().AsSingle();
        }
        else if (Records())
        {
            Container.BindInterfacesAndSelfTo<RecordService>().FromNewComponentOnNewGameObject().AsSingle();
        }

        Container.BindInterfacesTo<TellaDor.Services.Telemetry.GlobalTelemetryService>().AsSingle();
        Container.BindInterfacesTo<OutputService>().AsSingle();
        Container.DeclareSignal<ErrorGUIControlSignal>();
        Container.Bind<TellaDor.Services.RemoteFile.RemoteFileManager>().AsSingle();
        Container.BindInterfacesTo<TellaDor.Services.RemoteFile.RemoteFileService>().AsSingle();
        Container.Bind<IPersistentService>().To<BasicPersistentService>().AsSingle();
        Container.BindInterfacesTo<DrivingEventsService>().AsSingle();
    }

    /// <summary>
    /// The simulator records its exercises; the instructor's station and a replay record nothing.
    /// </summary>
    private bool Records()
    {
        return SimulatorMode != Mode.Instructor && SimulatorMode != Mode.Replay;
    }

    /// <summary>
    /// The scene services in their order, less those that this mode has not: the record service where nothing is
    /// recorded, the replay service out of Replay mode, the telemetry where TelemetryInstaller installs none
    /// (TrainingManager mode), the data bus of the instructor's replay (DataBusInstaller gives it the null
    /// ReplayDataBusService, which is no scene service), and the simulator's own results (statistics and
    /// driving-licence points) where the product is the instructor's, which has no results configuration.
    /// </summary>
    private List<Type> SceneInitializationOrder(IConfiguration configuration)
    {
        var order = new List<Type>(ServicesInitializationList.SceneInitializationOrder);
        if (!Records())
        {
            order.Remove(typeof(IRecordService));
        }

        if (SimulatorMode != Mode.Replay)
        {
            order.Remove(typeof(ISceneReplayService));
        }
        else if (configuration.ProductModel.IsPI)
        {
            order.Remove(typeof(IDataBusService));
        }

        if (SimulatorMode == Mode.TrainingManager)
        {
            order.Remove(typeof(TellaDor.Services.Telemetry.ITelemetryService));
        }

        if (configuration.ProductModel.IsPI)
        {
            order.Remove(typeof(IStatisticService));
            order.Remove(typeof(IDriverLicenseService));
        }

        return order;
    }

    /// <summary>
    /// The instructor station's own scene services: the infractions come from the simulator over the network.
    /// </summary>
    private void InstallInstructor()
    {
        if (SimulatorMode == Mode.Instructor)
        {
            Container.BindInterfacesTo<TellaDor.Services.Infraction.PIInfractionService>().AsSingle();
        }
    }

    /// <summary>
    /// What the simulator FSM's actions use: the licence checks (SimFleet, the error descriptions), the interop with
    /// the training-management server and the signals that end the exercise or the net session.
    /// </summary>
    private void InstallFlow()
    {
        Container.Bind<ErrorResolver>().AsSingle();
        Container.BindInterfacesTo<SimFleetService>().AsSingle();
        Container.BindInterfacesTo<LegacyProInteropService>().AsSingle();
        Container.DeclareSignal<SimClosingNetSessionSignal>();
        Container.DeclareSignal<PILeavingNetSessionSignal>();
        Container.DeclareSignal<PIClosedNetSessionSignal>();
        Container.DeclareSignal<ExitGUIControlSignal>();
        Container.DeclareSignal<TrainingManager.Signals.Camera2DModeSignal>();
        Container.DeclareSignal<TrainingManager.Signals.Camera3DModeSignal>();
    }

    /// <summary>
    /// The fingerprint reader's service (it runs the reader's program, ticked until the program exits).
    /// </summary>
    private void InstallCore()
    {
        Container.BindInterfacesTo<NitgenFingerprintService>().AsSingle();
    }

    private void InstallGlobalServices()
    {
        Container.Bind<ISimulatorModes>().FromInstance(new SimulatorModes { Mode = SimulatorMode });
        Container.Bind<ServiceHelper>().AsSingle();
        Container.Bind<IErrorHandler>().To<ErrorHandler>().AsSingle();
        Container.BindInterfacesTo<DefaultConfiguration>().AsSingle();
        Container.BindInterfacesTo<LocalizationService>().AsSingle();
        Container.Bind<IStudent>().To<BaseStudent>().AsSingle();
        Container.Bind<IInstructor>().To<BaseInstructor>().AsSingle();
        Container.BindInterfacesTo<ContextService>().AsSingle();
        Container.BindInterfacesTo<TrainingManagerGlobalService>().AsSingle();
        Container.BindInterfacesAndSelfTo<SMKTimeManager>().AsSingle();

        var globalServices = new GameObject("GlobalServices");
        Container.BindInterfacesTo<CoroutineService>().FromNewComponentOn(globalServices).AsSingle();
        Container.BindInterfacesTo<BundleService>().FromNewComponentOn(globalServices).AsSingle();
        Container.BindInterfacesTo<GlobalSceneryService>().FromNewComponentOn(globalServices).AsSingle();
        Container.BindInterfacesTo<GlobalCameraService>().FromNewComponentOn(globalServices).AsSingle();
        Container.BindInterfacesTo<GlobalAudioService>().FromNewComponentOn(globalServices).AsSingle();
        Container.BindInterfacesTo<GlobalLocutionService>().FromNewComponentOn(globalServices).AsSingle();
        Container.Bind<string>().WithId("InputPlayerName").FromInstance(InputPlayerName);
        InputInstaller.Install(Container, globalServices);
        Container.Bind<IEventHUB>().To<EventHUB>().AsSingle();
        Container.Bind<IPOFactory>().To<POFactory>().AsSingle();
        Container.Bind<IGlobalVRService>().To<DummyGlobalVRService>().AsSingle();
        Container.Bind<List<Param>>().WithId("typeHudElements").FromInstance(new List<Param>());
        Container.BindInterfacesAndSelfTo<PseudoZallavikGUIService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesTo<VehicleDatabaseService>().FromComponentInNewPrefab(VehicleDatabasePrefab).AsSingle();
        Container.BindInterfacesTo<SimNetworkManager>().FromComponentInNewPrefab(NetworkManagerPrefab).AsSingle();
        Container.BindInterfacesTo<NetworkMessageService>().AsSingle();
        Container.BindInterfacesAndSelfTo<RegistryService>().FromComponentInNewPrefabResource("RegistryService").AsSingle();

        Container.Bind<List<Type>>().WithId("globalInitializationOrder").FromInstance(ServicesInitializationList.GlobalInitializationOrder);
        Container.Bind<GlobalOrchestratorFromList>().AsSingle();
        Container.Bind<ProductFsmFactory>().AsSingle();
    }

    private void InstallSceneOrchestrator()
    {
        Container.Bind<List<Type>>().WithId("pluginConfiguration").FromInstance(PluginConfiguration());
        Container.Bind<List<Type>>().WithId("initializationOrder").FromMethod(context => SceneInitializationOrder(context.Container.Resolve<IConfiguration>()));

        Container.BindInterfacesTo<NetInitializeFirstStepPlugin>().AsSingle();
        Container.BindInterfacesTo<ScenesLoaderPlugin>().AsSingle();
        Container.BindInterfacesTo<NetInitializeSecondStepPlugin>().AsSingle();
        Container.BindInterfacesTo<SceneInjectPlugin>().AsSingle();
        Container.BindInterfacesTo<ServicesLoaderPlugin>().AsSingle();
        Container.BindInterfacesTo<NetInitializeThirdStepPlugin>().AsSingle();
        Container.BindInterfacesTo<ExerciseInstantiatorPlugin>().AsSingle();
        switch (SimulatorMode)
        {
            case Mode.TestScene:
                Container.BindInterfacesTo<SceneExerciseConfigurationPlugin>().AsSingle();
                InstallTestExercise();
                break;
            case Mode.TrainingManager:
                Container.BindInterfacesTo<TrainingManagerExerciseConfigurationPlugin>().AsSingle();
                break;
            case Mode.Replay:
                Container.BindInterfacesTo<ReplayExerciseConfigurationPlugin>().AsSingle();
                break;
            case Mode.Instructor:
                Container.BindInterfacesTo<NetExerciseConfigurationPlugin>().AsSingle();
                break;
            default:
                Container.BindInterfacesTo<SimExerciseConfigurationPlugin>().AsSingle();
                break;
        }

        Container.BindInterfacesTo<OrchestratorFromList>().FromNewComponentOnNewGameObject().AsSingle();

        Container.DeclareSignal<StartSpawnSignal>();
        Container.DeclareSignal<EndSpawnSignal>();
        Container.BindInterfacesTo<SceneGUIService>().AsSingle();
    }

    /// <summary>
    /// The trainee's vehicle: the service that spawns it (and respawns it, and hands out its factories), the
    /// creation of the run-time objects it is built from, and the scenery's spawn points.
    /// </summary>
    private void InstallVehicle()
    {
        Container.BindInterfacesTo<GameObjectCreationService>().AsSingle();
        Container.BindInterfacesTo<SpawnPointService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesTo<VehicleService>().AsSingle();
    }

    /// <summary>
    /// The exercise's results: the simulator's infractions (the instructor's come from the simulator), the statistics,
    /// the event history, the driving-licence points, and the writers that put the vehicle's state on the data bus each
    /// frame (with the wipers, lights and traffic that they read).
    /// </summary>
    private void InstallResults()
    {
        if (SimulatorMode != Mode.Instructor)
        {
            Container.BindInterfacesTo<TellaDor.Services.Infraction.InfractionService>().AsSingle();
            Container.Bind<Infractions>().WithId("infractions").FromMethod(_ => InfractionsPrefab.GetComponent<Infractions>());
            Container.Bind<IFactory<Infractions>>().To<InfractionFactory>().AsSingle();
            Container.BindInterfacesTo<StatisticsService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindInterfacesTo<DriverLicenseService>().AsSingle();
        }

        if (SimulatorMode != Mode.Instructor && SimulatorMode != Mode.Replay)
        {
            Container.Bind<DataBusWriter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        }

        Container.BindInterfacesTo<VehicleWiperManager>().AsSingle();
        Container.BindInterfacesTo<VehicleLightsController>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesTo<FakeTrafficService>().AsSingle();
    }

    /// <summary>
    /// A test scene brings its own exercise: the configuration and parameters of the chosen template.
    /// </summary>
    private void InstallTestExercise()
    {
        Container.Bind<IExerciseConfiguration>().WithId("testConfiguration").FromMethod(context =>
        {
            var template = TestTemplate(context.Container);
            return template == null ? null : new ExerciseConfiguration(template);
        });
        Container.Bind<Dictionary<string, string>>().WithId("testParameters").FromMethod(context =>
        {
            var template = TestTemplate(context.Container);
            return template == null ? new Dictionary<string, string>() : template.Parameters.ToDictionary(p => p.key, p => p.value);
        });
    }

    private ExerciseTemplate TestTemplate(DiContainer container)
    {
        ExerciseTemplate template;
        container.Resolve<IConfiguration>().ExerciseTemplatesDB.TryGetValue(TestExerciseId ?? string.Empty, out template);
        return template;
    }

    private List<Type> PluginConfiguration()
    {
        switch (SimulatorMode)
        {
            case Mode.Replay:
                return OrchestratorPluginsConfigurations.ReplayConfiguration;
            case Mode.TrainingManager:
                return OrchestratorPluginsConfigurations.TrainingManagerConfiguration;
            case Mode.TestScene:
                return OrchestratorPluginsConfigurations.DebugConfiguration;
            default:
                return OrchestratorPluginsConfigurations.SimulationConfiguration;
        }
    }
}
