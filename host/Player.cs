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
        private readonly string exerciseId;
        private readonly Action<DiContainer> extraBindings;
        private readonly string dataFolder;
        private Mode mode;
        private GameObject bootScene;
        private string[] localReplay;

        private static readonly FieldInfo ReaderProgram = typeof(NitgenFingerprintService).GetField("_nitgenProcess", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly FieldInfo ReaderProgramExited = typeof(NitgenFingerprintService).GetField("_processExited", BindingFlags.Instance | BindingFlags.NonPublic);
        private static NitgenFingerprintService fingerprintReader;
        private static System.Diagnostics.Process readerProgramAwaited;

        static Player()
        {
            Engine.FrameStarting += AwaitTheFingerprintReadersProgram;
        }

        /// <param name="extraBindings">Bindings made after the installers', as a scene's own objects would add
        /// (e.g. the configuration's "overrideParams").</param>
        public Player(Mode mode, string exerciseId, Action<DiContainer> extraBindings = null)
        {
            this.mode = mode;
            this.exerciseId = exerciseId;
            this.extraBindings = extraBindings;
            // The instructor station is a machine of its own: its own data folder (its log, the fingerprint reader's program).
            dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "Temp", mode == Mode.Instructor ? "instructor" : "persistent");
        }

        public DiContainer Container { get; private set; }

        public IOrchestrator Orchestrator { get; private set; }

        public bool Ready { get; private set; }

        public string FailReason { get; private set; }

        /// <summary>
        /// Set before Boot by a test or a run made to see a job work: the start goes behind the licence checks, into the
        /// simulator FSM at the state after the validation, with this SimulatorInfo stored as CheckSimAction stores it.
        /// The host's own start never sets it.
        /// </summary>
        public SimulatorInfo BehindTheChecks { get; set; }

        /// <summary>The simulator FSM that ProductConfigurator starts (made on first use).</summary>
        public PlayMakerFSM SimulatorFsm
        {
            get { return Container.Resolve<ProductFsmFactory>().CreateSimulatorFsm().GetComponent<PlayMakerFSM>(); }
        }

        /// <summary>The licence checks refused the start: the simulator FSM is in its validation error.</summary>
        public bool Refused
        {
            get { return SimulatorFsm.ActiveStateName == Host.SimulatorFsm.ValidationError; }
        }

        /// <summary>The popup that the flow's actions left to show (title and message), or null.</summary>
        public string PopupText
        {
            get
            {
                var popup = SimulatorFsm.FsmVariables.FindFsmObject(Host.SimulatorFsm.PopupData);
                var data = popup == null ? null : popup.Value as TellaDor.HUD.PopUpData;
                return data == null ? null : data.title + ": " + data.message;
            }
        }

        /// <summary>The flow has ended: it quit, the checks refused the start, or the exercise failed to load.</summary>
        public bool Ended
        {
            get { return Application.QuitRequested || FailReason != null || Refused; }
        }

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
            Application.persistentDataPath = dataFolder;
            // The installed application's Temp folder, beside its data: the instructor copies the simulators' replays there.
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "..", "Temp"));

            InputManagerData.Build();
            bootScene = new GameObject("Boot");
            bootScene.SetActive(false);
            var installers = new GameObject("Installers");
            installers.transform.SetParent(bootScene.transform);
            var simulatorInstaller = installers.AddComponent<SimulatorInstaller>();
            simulatorInstaller.SimulatorMode = mode;
            simulatorInstaller.TestExerciseId = exerciseId;
            var network = Resources.CreatePrefab("NetworkManager");
            network.AddComponent<SimNetworkManager>().autoCreatePlayer = false;
            network.AddComponent<TellaDor.Services.SimNetworkDiscovery.SimNetworkDiscovery>();
            simulatorInstaller.NetworkManagerPrefab = network;
            var vehicleDatabase = Resources.CreatePrefab("VehicleDatabase");
            VehiclePrefabs.Build(vehicleDatabase.AddComponent<VehiclePiecesCollection>());
            VehicleInputPrefabs.Build(vehicleDatabase.GetComponent<VehiclePiecesCollection>());
            VehicleAudioPrefabs.Build();
            typeof(VehicleDatabaseService).GetField("dataModelManager", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(vehicleDatabase.AddComponent<VehicleDatabaseService>(), ScriptableObject.CreateInstance<VehicleDatabase.DataModelManager>());
            simulatorInstaller.VehicleDatabasePrefab = vehicleDatabase;
            new GameObject("ProductConfigurator").transform.SetParent(bootScene.transform);
            CoreScene.Build(bootScene);

            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(simulatorInstaller);
            var dataBusInstaller = installers.AddComponent<DataBusInstaller>();
            dataBusInstaller.dataBusService = Resources.CreatePrefab("DataBusService");
            dataBusInstaller.dataBusService.AddComponent<LiveDataBusService>();
            context.Installers.Add(dataBusInstaller);
            var environmentInstaller = installers.AddComponent<EnvironmentInstaller>();
            WorldScene.Build(simulatorInstaller, environmentInstaller);
            environmentInstaller.settings._envEvents = Resources.CreatePrefab("EnvEvents");
            new GameObject("DustCloud").AddComponent<DustCloudEnvironment>().transform.SetParent(environmentInstaller.settings._envEvents.transform);
            // The deformable snow surfaces' environment, which holds the snow's thickness.
            environmentInstaller.settings._deformableSurface = Resources.CreatePrefab("DeformableSurface");
            environmentInstaller.settings._deformableSurface.AddComponent<DeformableSurfaceEnvironment>();
            environmentInstaller.settings.hasDeformableSurface = true;
            context.Installers.Add(environmentInstaller);
            TrafficScene.Build(environmentInstaller.scenesData);
            ReplayPrefabs.Build(installers, context, vehicleDatabase.GetComponent<VehiclePiecesCollection>());
            CameraPrefabs.Build(simulatorInstaller, vehicleDatabase.GetComponent<VehiclePiecesCollection>());
            SceneContext.ExtraBindingsInstallMethod = extraBindings;
            context.Install();
            Container = context.Container;
            fingerprintReader = Container.Resolve<IFingerprintService>() as NitgenFingerprintService;
            BuildPrefabs(Container.Resolve<IConfiguration>());
            ResultsPrefabs.Build(simulatorInstaller, Container.Resolve<IConfiguration>());
            TrainingManagerPrefabs.Build(mode, Container);
            InstructorPrefabs.Build();
            context.Resolve();
            context.Initialize();
            TelemetryShare.Publish(Container.Resolve<IConfiguration>(), Container.Resolve<TellaDor.Services.RemoteFile.RemoteFileManager>());

            Container.Resolve<GlobalOrchestratorFromList>().OnLoadFailed += (group, code, reason) => FailReason = string.Format("[{0}-{1}] {2}", group, code, reason);
            Orchestrator = Container.Resolve<IOrchestrator>();
            Orchestrator.OnLoadComplete += () => Ready = true;
            Orchestrator.OnLoadFailed += (group, code, reason) => FailReason = string.Format("[{0}-{1}] {2}", group, code, reason);

            if (BehindTheChecks != null)
            {
                Container.Resolve<GlobalOrchestratorFromList>().OnInitializationComplete += EnterBehindTheChecks;
            }

            if (mode == Mode.Instructor)
            {
                Engine.FrameEnded += PlayLocalReplay;
            }

            bootScene.SetActive(true);
            Container.Inject(bootScene.transform.Find("ProductConfigurator").gameObject.AddComponent<ProductConfigurator>());
        }

        /// <summary>Runs frames until the flow ends, at most maxFrames; tells whether it quit as the user asked.</summary>
        public bool Run(int maxFrames)
        {
            Engine.RunUntil(() => Ended, maxFrames);
            return Application.QuitRequested && FailReason == null;
        }

        /// <summary>
        /// What CheckSimAction leaves when the checks pass (the SimulatorInfo in the context and in the FSM, the log
        /// named by the HWID), then the simulator FSM at the state after the validation, before ProductConfigurator
        /// sends it the start event (which that state ignores).
        /// </summary>
        private void EnterBehindTheChecks()
        {
            Container.Resolve<IContextService>().CurrentSimulatorInfo = BehindTheChecks;
            TellaDor.Log.LogManager.Instance.GetLogger().HWID = BehindTheChecks.HWID;
            var fsm = SimulatorFsm;
            fsm.FsmVariables.GetFsmObject(Host.SimulatorFsm.SimulatorInfo).Value = BehindTheChecks;
            fsm.Fsm.SetState(RunsTrainingManagerExercise ? Host.SimulatorFsm.TMMode : Host.SimulatorFsm.Mode);
        }

        /// <summary>
        /// The instructor's local replay (the file chosen on its list of simulators): the instructor product plays it in
        /// Replay mode, so the station's scene is loaded again in that mode, and the file is loaded from its replay list.
        /// </summary>
        private void PlayLocalReplay()
        {
            if (bootScene == null)
            {
                // A later start has reset the scene: this station is gone.
                Engine.FrameEnded -= PlayLocalReplay;
            }
            else if (localReplay == null && SimulatorFsm.ActiveStateName == Host.NetworkFsm.LocalReplay)
            {
                var context = Container.Resolve<IContextService>();
                localReplay = new[] { context.GetVariableValue<string>("ReplayFilePath"), context.GetVariableValue<string>("TelemetryFilePath") };
                mode = Mode.Replay;
                Boot();
            }
            else if (localReplay != null && SimulatorFsm.ActiveStateName == Host.SimulatorFsm.ReplayMenu)
            {
                Engine.FrameEnded -= PlayLocalReplay;
                var context = Container.Resolve<IContextService>();
                context.SetVariableValue("ReplayFilePath", localReplay[0]);
                context.SetVariableValue("TelemetryFilePath", localReplay[1]);
                SimulatorFsm.SendEvent("LocalReplay");
            }
        }

        /// <summary>
        /// The fingerprint reader's program (stubs/Nitgen, which NitgenFingerprintService runs and hears the end of at its
        /// next tick) ends within a Unity frame, which lasts longer than it runs. The host's frames outrun the wall clock,
        /// so each waits for the program started before it and for the service to hear of its end: the login goes on at
        /// the same frame whatever the machine's load, and with it the phase of the physics steps of all that follows.
        /// </summary>
        private static void AwaitTheFingerprintReadersProgram()
        {
            var program = fingerprintReader == null ? null : (System.Diagnostics.Process)ReaderProgram.GetValue(fingerprintReader);
            if (program != null && program != readerProgramAwaited)
            {
                readerProgramAwaited = program;
                program.WaitForExit();
                System.Threading.SpinWait.SpinUntil(() => (bool)ReaderProgramExited.GetValue(fingerprintReader), 1000);
            }
        }

        /// <summary>The start runs a Training Manager exercise when ./TrainingManager holds .tm files.</summary>
        internal static bool RunsTrainingManagerExercise => Directory.Exists("TrainingManager") && Directory.GetFiles("TrainingManager", "*.tm").Length > 0;

        /// <summary>
        /// The prefabs that the code instantiates from Resources, in their plainest working form: the simulator FSM
        /// (it loads the exercise through the orchestrator on "StartSimulator") and the exercise FSM (whose in-game screen
        /// has the goals panel, which shows a Training Manager exercise's goals and hides itself in an exercise without).
        /// </summary>
        private static void BuildPrefabs(IConfiguration configuration)
        {
            CameraPrefabs.BuildScreens(configuration);

            var fsmName = configuration.ProductModel.ProductSimulatorFsmPrefabName;
            if (string.IsNullOrEmpty(fsmName))
            {
                fsmName = configuration.GetStrValue("Configuration_DefaultInitialFSM");
            }

            var loginFsmName = configuration.ProductModel.ProductLoginFsmPrefabName;
            if (string.IsNullOrEmpty(loginFsmName))
            {
                loginFsmName = configuration.GetStrValue("Configuration_DefaultLoginFSM");
            }

            Host.SimulatorFsm.BuildSimulator(fsmName);
            Host.SimulatorFsm.BuildLogin(loginFsmName);
            Host.SimulatorFsm.BuildExercise(configuration.ProductModel.IsPI ? "InGamePIScreen" : "InGameScreen");
            HudPrefabs.Build(configuration);
        }
    }
}
