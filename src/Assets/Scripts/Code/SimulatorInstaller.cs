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
using TrainingManager;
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

    /// <summary>
    /// Prefab of the asset-bundle system (AssetBundleManager, its load, manifest, map and variant managers, and the
    /// raw loader of the bundle folder).
    /// </summary>
    public GameObject AssetBundleSystemPrefab;

    /// <summary>
    /// Prefab of the trainee's logic camera (LogicCamera with its behaviours' FSM, "Cameras" and "Canvas" children).
    /// </summary>
    public GameObject LogicCameraPrefab;

    /// <summary>
    /// Prefabs of one camera of a logic camera's environment and global layers.
    /// </summary>
    public GameObject EnvironmentCameraPrefab;

    public GameObject GlobalCameraPrefab;

    /// <summary>
    /// The logic camera settings (driving, external, VR) and camera behaviours of the exercise's cameras.
    /// </summary>
    public LogicCameraSetting[] CameraSettings;

    public TellaDor.Services.AWSCamera.AbstractCameraBehaviourData[] CameraBehaviours;

    /// <summary>
    /// Prefab of the camera of one rearview mirror (RearviewCameras), made for each mirror of the vehicle.
    /// </summary>
    public GameObject RearviewCameraPrefab;

    public override void InstallBindings()
    {
        InstallGlobalServices();
        InstallSceneOrchestrator();
        InstallFlow();
        InstallCore();
        InstallInstructor();
        InstallVehicle();
        InstallReplay();
        InstallHud();
        InstallTrainingManager();
        InstallBundles();
        InstallResults();
        InstallCameras();
        InstallTraffic();
        InstallAudio();
        InstallWorld();
    }

    /// <summary>
    /// The asset-bundle system behind the bundle service: one instance of its prefab gives every part.
    /// </summary>
    private void InstallBundles()
    {
        Container.Bind<ResourceSystem.AssetBundleSystem.IResourceManager>().To<ResourceSystem.AssetBundleSystem.AssetBundleManager>().FromComponentInNewPrefab(AssetBundleSystemPrefab).AsSingle();
        Container.BindInterfacesTo<ResourceSystem.AssetBundleSystem.ManifestManager>().FromComponentInNewPrefab(AssetBundleSystemPrefab).AsSingle();
        Container.BindInterfacesTo<ResourceSystem.AssetBundleSystem.AssetBundleMap>().FromComponentInNewPrefab(AssetBundleSystemPrefab).AsSingle();
        Container.BindInterfacesTo<ResourceSystem.AssetBundleSystem.LoadManager>().FromComponentInNewPrefab(AssetBundleSystemPrefab).AsSingle();
        Container.BindInterfacesTo<ResourceSystem.AssetBundleSystem.VariantManager>().FromComponentInNewPrefab(AssetBundleSystemPrefab).AsSingle();
        Container.BindInterfacesTo<ResourceSystem.AssetBundleSystem.AssetBundleLoaderRaw>().FromComponentInNewPrefab(AssetBundleSystemPrefab).AsSingle();
    }

    /// <summary>
    /// The exercise's cameras: the VR services (the global one with the tracked devices' root, and the scene's), and out
    /// of the Training Manager's editor (which has its own camera) the camera service (the instructor's PI/PO one on the instructor's station) with its
    /// configurator, the camera system and its logic camera factory, the pivots, the rearview mirrors (none on the
    /// instructor's station or in a replay, which has no mirror pivots of its own), the frame rate of the mirrors'
    /// cameras and the culling (the Core culling manager in the scene, and the trees' and snow's).
    /// </summary>
    private void InstallCameras()
    {
        Container.BindInterfacesTo<GlobalVRService>().AsSingle();
        Container.Bind<GameObject>().WithId("TrackedDevices").FromInstance(new GameObject("TrackedDevices"));
        Container.BindInterfacesTo<SceneVRService>().AsSingle();
        if (SimulatorMode == Mode.TrainingManager)
        {
            return;
        }

        var cameraService = new GameObject("AWSCameraService");
        cameraService.AddComponent<AWSCameraConfigurator>();
        if (SimulatorMode == Mode.Instructor)
        {
            Container.BindInterfacesTo<AWSPIPOCameraService>().FromNewComponentOn(cameraService).AsSingle();
        }
        else
        {
            Container.BindInterfacesTo<AWSCameraService>().FromNewComponentOn(cameraService).AsSingle();
        }

        Container.Bind<IAWSCameraSystem>().To<AWSCameraSystem>().AsSingle();
        Container.Bind<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>().FromMethod(context =>
            new LogicCameraFactory(context.Container, LogicCameraPrefab, context.Container.Resolve<IGlobalVRService>())).AsSingle();
        Container.Bind<GameObject>().WithId("environmentCameraTemplate").FromInstance(EnvironmentCameraPrefab);
        Container.Bind<GameObject>().WithId("globalCameraTemplate").FromInstance(GlobalCameraPrefab);
        Container.Bind<LogicCameraSetting[]>().FromInstance(CameraSettings);
        Container.Bind<TellaDor.Services.AWSCamera.AbstractCameraBehaviourData[]>().FromInstance(CameraBehaviours);
        Container.Bind<PivotHandler>().AsSingle();
        Container.DeclareSignal<TrainingManager.Signals.CameraSliderZoom>();
        Container.DeclareSignal<TrainingManager.Signals.CameraEnableMovement>();

        if (SimulatorMode == Mode.Instructor || SimulatorMode == Mode.Replay)
        {
            Container.BindInterfacesTo<DummyRearviewService>().AsSingle();
        }
        else
        {
            Container.BindInterfacesTo<RearviewService>().AsSingle();
            Container.Bind<RearviewCameras>().FromComponentInNewPrefab(RearviewCameraPrefab).AsTransient();
        }

        Container.BindInterfacesTo<FrameRateService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<Core.CullingSystem.CullingManager>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesTo<CullingService>().AsSingle();
        Container.Bind<Legacy.Culling.CullingManager>().AsSingle().NonLazy();
    }

    /// <summary>
    /// The scenery's vegetation (VegetationService): it renders for the cameras and mirrors and snows by the weather. Not in
    /// the Training Manager's editor, which has no mirrors. Where the simulator drives its own vehicle, the exercise's
    /// parameters follow its cargo and the wind while it runs (ContextManagerScene).
    /// </summary>
    private void InstallWorld()
    {
        if (SimulatorMode != Mode.TrainingManager)
        {
            Container.BindInterfacesTo<VegetationService>().FromNewComponentOnNewGameObject().AsSingle();
        }

        if (SimulatorMode == Mode.Simulation || SimulatorMode == Mode.TestScene)
        {
            Container.Bind<ContextManagerScene>().AsSingle().NonLazy();
        }
    }

    /// <summary>
    /// The sound of the exercise: the scene audio service, which makes the vehicle's sounds (the audio managers that its
    /// static info names) once the exercise has loaded and starts every audio manager of the scene.
    /// </summary>
    private void InstallAudio()
    {
        Container.BindInterfacesTo<SceneAudioService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<IFactory<VehicleSounds, GameObject, bool>>().To<VehicleSoundsFactory>().AsSingle();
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
    /// The scene services in their order (with the Training Manager's where it runs), less those that this mode has not:
    /// the record service where nothing is recorded, the replay service out of Replay mode, the sound in Replay mode (a
    /// replay plays back the recorded poses, with no driving camera for the sound to follow; its environment comes after
    /// the replay service, as its fog follows the replayed vehicle's lights), the telemetry where
    /// TelemetryInstaller installs none (TrainingManager mode, whose editor's own camera is no driving camera for the sound
    /// either), the data bus of the instructor's replay
    /// (DataBusInstaller gives it the null ReplayDataBusService, which is no scene service), and the simulator's own
    /// results (statistics and driving-licence points) where the product is the instructor's, which has no results
    /// configuration. Where the simulator runs the exercise, a Training Manager exercise (one with a TrainingManagerExercise,
    /// whatever chose it: ./TrainingManager or the LMS) adds the Training Manager's scene service, last, once the exercise
    /// configuration plugin has the exercise.
    /// </summary>
    private List<Type> SceneInitializationOrder(IConfiguration configuration, IExerciseConfigurationPlugin exercise)
    {
        var order = new List<Type>(TrainingManagerSceneInitializationOrder());
        if (!Records())
        {
            order.Remove(typeof(IRecordService));
        }

        if (SimulatorMode != Mode.Replay)
        {
            order.Remove(typeof(ISceneReplayService));
        }
        else
        {
            order.Remove(typeof(ISceneAudioService));
            order.Remove(typeof(TellaDor.Services.EnvironmentService.IEnvironmentService));
            order.Insert(order.IndexOf(typeof(ISceneReplayService)) + 1, typeof(TellaDor.Services.EnvironmentService.IEnvironmentService));
            if (configuration.ProductModel.IsPI)
            {
                order.Remove(typeof(IDataBusService));
            }
        }

        if (SimulatorMode == Mode.TrainingManager)
        {
            order.Remove(typeof(TellaDor.Services.Telemetry.ITelemetryService));
            order.Remove(typeof(VehicleFactory.ITrafficVehicleFactoryService));
            order.Remove(typeof(IVegetationService));
            order.Remove(typeof(ISceneAudioService));
            foreach (var camera in ServicesInitializationList.CameraSceneServices)
            {
                order.Remove(camera);
            }
        }

        if (configuration.ProductModel.IsPI)
        {
            order.Remove(typeof(IStatisticService));
            order.Remove(typeof(IDriverLicenseService));
        }

        if (!HasPassengers())
        {
            order.Remove(typeof(IPassengerFactoryService));
            order.Remove(typeof(IPassengersService));
        }

        if (!ProductHasTraffic(configuration))
        {
            order.Remove(typeof(VehicleFactory.ITrafficVehicleFactoryService));
            order.Remove(typeof(ITrafficService));
        }

        if (RunsTheExercise())
        {
            exercise.OnPluginInitialized += plugin =>
            {
                if (exercise.ExerciseConfiguration.TrainingManagerExercise != null)
                {
                    order.Add(typeof(ITrainingManagerSceneService));
                }
            };
        }

        return order;
    }

    /// <summary>
    /// The traffic: the factory of the traffic cars and the service that fills the scenery's lanes with them, runs its
    /// traffic lights and tells where the trainee's vehicle is on the lanes (the do-nothing FakeTrafficService, left out of
    /// the scene order, where none of the product's sceneries has traffic; in its mode the Training Manager's editor only
    /// draws the lanes, see InstallTrainingManager). Where the simulator runs the exercise, the passengers of the bus: the
    /// pool of their bodies and the service that runs the bus stops and their boarding and unboarding; on the instructor's
    /// station, the passengers' side that its bus panel listens to.
    /// </summary>
    private void InstallTraffic()
    {
        if (SimulatorMode == Mode.TrainingManager)
        {
            return;
        }

        Container.BindInterfacesTo<TrafficVehicleFactoryService>().FromComponentInNewPrefabResource("Traffic/TrafficVehicleFactoryService").AsSingle();
        Container.Bind<ITrafficService>().FromMethod(context => ProductHasTraffic(context.Container.Resolve<IConfiguration>())
            ? (ITrafficService)context.Container.InstantiateComponentOnNewGameObject<TrafficService>()
            : new FakeTrafficService()).AsSingle();
        Container.Bind<ISceneService>().To<ITrafficService>().FromResolve();
        Container.BindFactory<EncapsulateColliderUtility, TrafficService.ColliderFactory>().FromNewComponentOnNewGameObject();
        Container.BindFactory<SMKTrafficPlayerFinder, TrafficService.PlayerFinderFactory>().FromNewComponentOnNewGameObject();
        if (HasPassengers())
        {
            Container.BindInterfacesTo<PassengerFactoryService>().FromComponentInNewPrefabResource("Passengers/PassengerFactoryService").AsSingle();
            Container.BindInterfacesTo<PassengersService>().FromNewComponentOnNewGameObject().AsSingle();
        }
        else if (SimulatorMode == Mode.Instructor)
        {
            Container.Bind<TellaDor.Services.Passengers.IPIPassengersService>().To<TellaDor.Services.Passengers.PIPassengersService>().AsSingle();
        }
    }

    /// <summary>
    /// The passengers run where the simulator runs the exercise.
    /// </summary>
    private bool HasPassengers()
    {
        return RunsTheExercise();
    }

    /// <summary>
    /// The simulator runs the exercise: not on the instructor's station, in a replay or in the Training Manager's editor.
    /// </summary>
    private bool RunsTheExercise()
    {
        return SimulatorMode != Mode.Instructor && SimulatorMode != Mode.Replay && SimulatorMode != Mode.TrainingManager;
    }

    /// <summary>
    /// Some scenery of the product has traffic (its SCENARIO parameter's hasTraffic).
    /// </summary>
    private static bool ProductHasTraffic(IConfiguration configuration)
    {
        var scenario = configuration.SimulationParametersDB.GetParamByID("SCENARIO");
        return scenario != null && scenario.Values.Any(value => value.HasTraffic == "1");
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
    /// What the GUI service's screens read: the handlers of their descriptors and the widgets of their lists.
    /// </summary>
    private void InstallHud()
    {
        HudInstaller.Install(Container);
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

    /// <summary>
    /// The Training Manager. Where the simulator runs the exercise, the scene service of a .tm exercise (Resources prefab
    /// "TrainingManager/TrainingManagerSceneService", with the MojoSharp manager and main thread helper, the exercise's
    /// and the user vehicle's smart objects and the prefabs of its objects). Its mode is its exercise editor: the editor's
    /// global service; in the scene the editor (prefab "TrainingManager/TrainingManagerEditorSceneService", with the
    /// spawn point and trigger that it places), its camera (made from "TrainingManager/EditorCamera", whose FSM flies
    /// it) and the scenery's traffic lanes ("TrainingManager/TrainingManagerEditorTrafficService"); and the parts of the
    /// editor's scene and menu that its parts look up, with the signals of its camera.
    /// </summary>
    private void InstallTrainingManager()
    {
        if (RunsTheExercise())
        {
            Container.BindInterfacesTo<TrainingManagerSceneService>().FromComponentInNewPrefabResource("TrainingManager/TrainingManagerSceneService").AsSingle();
        }

        if (SimulatorMode != Mode.TrainingManager)
        {
            return;
        }

        Container.BindInterfacesTo<TrainingManagerEditorGlobalService>().AsSingle();
        Container.BindInterfacesTo<TrainingManagerEditorSceneService>().FromComponentInNewPrefabResource("TrainingManager/TrainingManagerEditorSceneService").AsSingle();
        // The camera service is made with the scene services, not with the disposables (its Dispose does nothing).
        Container.Bind(typeof(IAWSCameraService), typeof(ITmEditorCameraService), typeof(ISceneService)).To<TrainingManagerEditorCameraService>().AsSingle();
        Container.BindInterfacesTo<TrainingManagerEditorTrafficService>().FromComponentInNewPrefabResource("TrainingManager/TrainingManagerEditorTrafficService").AsSingle();
        Container.Bind<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>().FromMethod(context =>
            new LogicCameraFactory(context.Container, Resources.Load<GameObject>("TrainingManager/EditorCamera"), context.Container.Resolve<IGlobalVRService>())).AsSingle();
        Container.DeclareSignal<TrainingManager.Signals.CameraSliderZoom>();
        Container.DeclareSignal<TrainingManager.Signals.CameraEnableMovement>();
        Container.Bind<TMConfigMenu>().FromComponentInHierarchy().AsSingle();
        Container.Bind<TMDialogManager>().FromComponentInHierarchy().AsSingle();
        Container.Bind<TMGoalsComponentController>().FromComponentInHierarchy().AsSingle();
        Container.Bind<TMRuntimeMenu>().FromComponentInHierarchy().AsSingle();
        Container.Bind<TMRuntimeDialog>().FromComponentInHierarchy().AsSingle();
        Container.Bind<TMInputToEntitiesManager>().FromComponentInHierarchy().AsSingle();
        Container.Bind<AddItemController>().FromComponentInHierarchy().AsSingle();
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
        Container.BindInterfacesAndSelfTo<PseudoZallavikGUIService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesTo<VehicleDatabaseService>().FromComponentInNewPrefab(VehicleDatabasePrefab).AsSingle();
        Container.BindInterfacesTo<SimNetworkManager>().FromComponentInNewPrefab(NetworkManagerPrefab).AsSingle();
        Container.BindInterfacesTo<NetworkMessageService>().AsSingle();
        Container.BindInterfacesAndSelfTo<RegistryService>().FromComponentInNewPrefabResource("RegistryService").AsSingle();

        Container.Bind<List<Type>>().WithId("globalInitializationOrder").FromInstance(SimulatorMode == Mode.TrainingManager ? ServicesInitializationList.TrainingManagerGlobalInitializationOrder : ServicesInitializationList.GlobalInitializationOrder);
        Container.Bind<GlobalOrchestratorFromList>().AsSingle();
        Container.Bind<ProductFsmFactory>().AsSingle();
    }

    private void InstallSceneOrchestrator()
    {
        Container.Bind<List<Type>>().WithId("pluginConfiguration").FromInstance(PluginConfiguration());
        Container.Bind<List<Type>>().WithId("initializationOrder").FromMethod(context => SceneInitializationOrder(context.Container.Resolve<IConfiguration>(), context.Container.Resolve<IExerciseConfigurationPlugin>()));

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
    /// creation of the run-time objects it is built from, the scenery's spawn points, the movable props that a
    /// respawn puts back, and the lights controller (made at start, it fits the light sets once the exercise loads).
    /// </summary>
    private void InstallVehicle()
    {
        Container.BindInterfacesAndSelfTo<VehicleConfigurationParserService>().AsSingle();
        Container.BindInterfacesTo<GameObjectCreationService>().AsSingle();
        Container.BindInterfacesTo<SpawnPointService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesTo<VehicleService>().AsSingle();
        Container.BindInterfacesTo<StatefulGOsService>().AsSingle();
        Container.BindInterfacesTo<VehicleLightsController>().FromNewComponentOnNewGameObject().AsSingle();
        Container.DeclareSignal<VehicleEnterInZone>();
        Container.Bind<TellaDor.Vehicles.RaycastUnderRoof>().AsTransient();
    }

    /// <summary>
    /// The exercise's results: the simulator's infractions (the instructor's come from the simulator), the statistics,
    /// the event history, the driving-licence points, and the writers that put the vehicle's state on the data bus each
    /// frame (with the wipers, lights and traffic that they read: the product's scenery has no traffic, and the Training
    /// Manager's editor brings its own traffic service; on the instructor's station they put there the infractions that
    /// the simulator tells, which its message panel shows; a replay's bus is played back).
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

        Container.Bind<TellaDor.EventLog.EventHistoryLogger>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        if (SimulatorMode != Mode.Replay)
        {
            Container.Bind<DataBusWriter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        }

        Container.BindInterfacesTo<VehicleWiperManager>().AsSingle();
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

    /// <summary>
    /// The scene order of the Training Manager's editor in its mode, or the usual one.
    /// </summary>
    private List<Type> TrainingManagerSceneInitializationOrder()
    {
        return SimulatorMode == Mode.TrainingManager ? ServicesInitializationList.TrainingManagerEditorSceneInitializationOrder : ServicesInitializationList.SceneInitializationOrder;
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
