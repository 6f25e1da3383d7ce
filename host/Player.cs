using UnityEngine.StandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleFactory;
using Zenject;

namespace Host
{
    /// <summary>
    /// Does what the Unity player does with the simulator's boot scene: builds its GameObjects and the
    /// prefabs that the code loads from Resources, runs the Zenject installers, then runs frames.
    /// </summary>
    public class Player
    {
        public const string StartExerciseEvent = "StartExercise";

        private readonly Mode mode;
        private readonly string exerciseId;
        private readonly Action<DiContainer> extraBindings;
        private GameObject bootScene;

        /// <param name="extraBindings">Bindings made after the installers', as a scene's own objects would add
        /// (e.g. the configuration's "overrideParams").</param>
        public Player(Mode mode, string exerciseId, Action<DiContainer> extraBindings = null)
        {
            this.mode = mode;
            this.exerciseId = exerciseId;
            this.extraBindings = extraBindings;
        }

        public DiContainer Container { get; private set; }

        public IOrchestrator Orchestrator { get; private set; }

        public bool Ready { get; private set; }

        public string FailReason { get; private set; }

        /// <summary>The checkout's root folder: the one holding Program.slnx.</summary>
        public static string FindRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Program.slnx")))
                    {
                        return dir.FullName;
                    }
                }
            }

            throw new DirectoryNotFoundException("Program.slnx not found above " + Directory.GetCurrentDirectory());
        }

        /// <summary>Builds the boot scene and runs its installers (Unity: loading the scene).</summary>
        public void Boot()
        {
            Engine.Reset();
            Application.dataPath = Path.Combine(FindRoot(), "src", "Assets");

            BuildInputManager();
            bootScene = new GameObject("Boot");
            bootScene.SetActive(false);
            var installers = new GameObject("Installers");
            installers.transform.SetParent(bootScene.transform);
            var simulatorInstaller = installers.AddComponent<SimulatorInstaller>();
            simulatorInstaller.SimulatorMode = mode;
            simulatorInstaller.TestExerciseId = exerciseId;
            var network = Resources.CreatePrefab("NetworkManager");
            network.AddComponent<SimNetworkManager>().autoCreatePlayer = false;
            simulatorInstaller.NetworkManagerPrefab = network;
            var vehicleDatabase = Resources.CreatePrefab("VehicleDatabase");
            VehiclePrefabs.Build(vehicleDatabase.AddComponent<VehiclePiecesCollection>());
            typeof(VehicleDatabaseService).GetField("dataModelManager", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(vehicleDatabase.AddComponent<VehicleDatabaseService>(), ScriptableObject.CreateInstance<VehicleDatabase.DataModelManager>());
            simulatorInstaller.VehicleDatabasePrefab = vehicleDatabase;
            new GameObject("ProductConfigurator").transform.SetParent(bootScene.transform);

            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(simulatorInstaller);
            var dataBusInstaller = installers.AddComponent<DataBusInstaller>();
            dataBusInstaller.dataBusService = Resources.CreatePrefab("DataBusService");
            dataBusInstaller.dataBusService.AddComponent<LiveDataBusService>();
            context.Installers.Add(dataBusInstaller);
            var environmentInstaller = installers.AddComponent<EnvironmentInstaller>();
            environmentInstaller.scenesData = BuildScenesData();
            environmentInstaller.settings._envEvents = Resources.CreatePrefab("EnvEvents");
            new GameObject("DustCloud").AddComponent<DustCloudEnvironment>().transform.SetParent(environmentInstaller.settings._envEvents.transform);
            context.Installers.Add(environmentInstaller);
            SceneContext.ExtraBindingsInstallMethod = extraBindings;
            context.Install();
            Container = context.Container;
            BuildPrefabs(Container.Resolve<IConfiguration>());
            context.Resolve();
            context.Initialize();

            Container.Resolve<GlobalOrchestratorFromList>().OnLoadFailed += (group, code, reason) => FailReason = string.Format("[{0}-{1}] {2}", group, code, reason);
            Orchestrator = Container.Resolve<IOrchestrator>();
            Orchestrator.OnLoadComplete += () => Ready = true;
            Orchestrator.OnLoadFailed += (group, code, reason) => FailReason = string.Format("[{0}-{1}] {2}", group, code, reason);
            ChooseExercise(Container.Resolve<IConfiguration>(), Container.Resolve<IContextService>());

            bootScene.SetActive(true);
            Container.Inject(bootScene.transform.Find("ProductConfigurator").gameObject.AddComponent<ProductConfigurator>());
        }

        /// <summary>Runs frames until the exercise is loaded or has failed, at most maxFrames.</summary>
        public bool Run(int maxFrames)
        {
            Engine.RunUntil(() => Ready || FailReason != null, maxFrames);
            return Ready;
        }

        /// <summary>
        /// What the login and exercise screens leave in the context before the simulator FSM loads the exercise
        /// (EditorLoginAction, AbstractParametersHComponent.SaveParameters): the configuration of the chosen exercise
        /// template and its parameters.
        /// </summary>
        private void ChooseExercise(IConfiguration configuration, IContextService context)
        {
            if (mode == Mode.Replay)
            {
                // What the replay list leaves in the context: the file of the chosen recording.
                context.SetVariableValue("ReplayFilePath", exerciseId);
                return;
            }

            var id = exerciseId ?? configuration.ProductExercises.FirstOrDefault();
            ExerciseTemplate template;
            if (id == null || !configuration.ExerciseTemplatesDB.TryGetValue(id, out template))
            {
                Debug.LogWarning("Exercise [" + id + "] is not one of the product's exercises");
                return;
            }

            context.CurrentExerciseConfiguration = new ExerciseConfiguration(template);
            context.ValidateParameters(template.Parameters.ToDictionary(p => p.key, p => p.value));
        }

        /// <summary>
        /// The scenery presets asset: its DEFAULT scenery with an environment preset for each kind of modifier.
        /// </summary>
        private static ScenesData BuildScenesData()
        {
            var environment = ScriptableObject.CreateInstance<EnvironmentSetting>();
            foreach (EnvironmentParams.TModifiers modifier in Enum.GetValues(typeof(EnvironmentParams.TModifiers)))
            {
                if (modifier != EnvironmentParams.TModifiers.NONE)
                {
                    environment.Setting[modifier] = modifier == EnvironmentParams.TModifiers.FOG ? ScriptableObject.CreateInstance<FogModifier>() : ModifierEnvironment.Create(modifier);
                }
            }

            var scenes = ScriptableObject.CreateInstance<ScenesData>();
            typeof(ScenesLocalizedData).GetField("_envSetting", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scenes.Data[0], environment);
            return scenes;
        }

        /// <summary>
        /// The scene's Rewired input manager: the player the input service reads, with the actions that the start-up
        /// subscribes to, fed by the on-screen (OnGUI) custom controller.
        /// </summary>
        private static void BuildInputManager()
        {
            var manager = new GameObject("Rewired Input Manager");
            manager.SetActive(false);
            var data = manager.AddComponent<Rewired.InputManager>().userData;
            data.AddAction(RewiredActions.Debug_MonitorSettings, "MonitorSettings", Rewired.InputActionType.Button);
            var onGui = data.AddCustomController("OnGUI");
            onGui.AddButton("MonitorSettings");
            data.AddPlayer(0, "Player0").AssignCustomController(onGui).AddCustomControllerMap(onGui).Map(RewiredActions.Debug_MonitorSettings, "MonitorSettings");
            manager.SetActive(true);
        }

        /// <summary>
        /// The prefabs that the code instantiates from Resources, in their plainest working form: the simulator FSM
        /// (it loads the exercise through the orchestrator on "StartSimulator") and the exercise FSM.
        /// </summary>
        private static void BuildPrefabs(IConfiguration configuration)
        {
            var screens = ScriptableObject.CreateInstance<ScreensConfiguration>();
            screens.screens.Add(new ScreenConfiguration { screenPosition = ScreenConfiguration.ScreenPosition.Center, displayIndex = 0, resolution = new Vector2(1920, 1080) });
            Resources.Register(configuration.ProductModel.ScreenConfigurations, screens);
            var hud = ScriptableObject.CreateInstance<HudScreenConfiguration>();
            hud.hudPositions.Add(ScreenConfiguration.ScreenPosition.Center);
            Resources.Register(configuration.ProductModel.HudPositionConfiguration, hud);

            var fsmName = configuration.ProductModel.ProductSimulatorFsmPrefabName;
            if (string.IsNullOrEmpty(fsmName))
            {
                fsmName = configuration.GetStrValue("Configuration_DefaultInitialFSM");
            }

            var simulator = Resources.CreatePrefab(fsmName);
            var fsm = simulator.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "Simulator";
            fsm.AddState("Boot");
            fsm.AddState("StartNetwork", new StartNetAction());
            fsm.AddState("LoadExercise", new OrchestratorLoadExerciseAction { StartExerciseEvent = FsmEvent.GetFsmEvent(StartExerciseEvent) });
            fsm.AddState("Exercise");
            fsm.AddTransition("Boot", "StartSimulator", "StartNetwork");
            fsm.AddTransition("StartNetwork", FsmEvent.Finished.Name, "LoadExercise");
            fsm.AddTransition("Boot", "StartTMSimulator", "LoadExercise");
            fsm.AddTransition("LoadExercise", StartExerciseEvent, "Exercise");
            simulator.AddComponent<FsmInjector>();

            var exercise = Resources.CreatePrefab("ExerciseFSM");
            var exerciseFsm = exercise.AddComponent<PlayMakerFSM>().Fsm;
            exerciseFsm.Name = "Exercise";
            exerciseFsm.AddState("Exercise");
            exercise.AddComponent<FsmInjector>();
        }
    }
}
