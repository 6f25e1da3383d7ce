using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Host;
using SMKsocratesCOMDLL;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;
using Zenject;

namespace Program.Tests
{
    /// <summary>
    /// How a test begins: it boots the start as the host does and enters the simulator FSM behind the licence checks,
    /// then drives the flow as its screens would (the login's CPF entry, the exercise's choice and confirmation) to a
    /// loaded exercise, and drives its job through what the start created.
    /// </summary>
    internal static class BehindTheChecks
    {
        /// <summary>A trainee of the LMS stand-in who practises freely.</summary>
        public const string FreeTrainee = "11111111111";

        /// <summary>
        /// A run of the tests begins without the logs that earlier runs left in this folder. Each run ends with its stations'
        /// last logs open (a start's next close moves those to Temp/simuplatform_&lt;second the log began&gt;.smklog), and
        /// the simulator and the instructor's station, ending together, begin their last logs in one second: the next run's
        /// two closes moved both to one name, and the second threw and stayed in CloseLog, as did every run after it. Done
        /// once a test process, before its first test writes a log (the instructor's stations load this assembly again:
        /// the mark in the process's environment tells them it is done). Their recordings and telemetry go too: each LMS
        /// session's id is its own, so each run's would stay beside the last ones'.
        /// </summary>
        [ModuleInitializer]
        internal static void RemoveTheLogsAndRecordingsOfEarlierRuns()
        {
            if (Environment.GetEnvironmentVariable("PROGRAM_TESTS_RUN") != null)
            {
                return;
            }

            Environment.SetEnvironmentVariable("PROGRAM_TESTS_RUN", "started");
            foreach (var folder in new[] { "Temp", Path.Combine("Temp", "persistent", "logs"), Path.Combine("Temp", "instructor", "logs") }.Where(Directory.Exists))
            {
                foreach (var log in Directory.GetFiles(folder).Where(file => new[] { ".tmplog", ".smklog", ".smkrz", ".smkt" }.Contains(Path.GetExtension(file))))
                {
                    File.Delete(log);
                }
            }
        }

        /// <summary>Boots the start; the simulator FSM waits after the validation, as CheckSimAction leaves it.</summary>
        public static Player Boot(Mode mode = Mode.Simulation, string exerciseId = null, Action<DiContainer> extraBindings = null)
        {
            // The LMS stand-in lives in the start's process: each start's knows no one logged in and no session.
            SocratesServer.LoggedIn.Clear();
            SocratesServer.Sessions.Clear();
            // The instructor's station is a machine of its own, with its hardware id: its closed logs (Temp/<HWID>_<second
            // the log began>.smklog) do not meet the simulator's when both logs began in the same second.
            var hwid = mode == Mode.Instructor ? "HWID-PI-TEST" : "HWID-TEST";
            var player = new Player(mode, exerciseId, extraBindings) { BehindTheChecks = new SimulatorInfo("SN-TEST", hwid, "127_0_0_1") };
            player.Boot();
            return player;
        }

        /// <summary>Runs frames until the simulator FSM is in the state (at most maxFrames).</summary>
        public static void RunTo(Player player, string state, int maxFrames = 600)
        {
            Assert.True(Engine.RunUntil(() => player.SimulatorFsm.ActiveStateName == state, maxFrames),
                "The flow is in [" + player.SimulatorFsm.ActiveStateName + "], not in [" + state + "]");
        }

        /// <summary>What the login screen's CPF entry does (HCOM_CPFDigits.HandleCPF) with the CPF typed.</summary>
        public static void EnterCpf(Player player, string cpf)
        {
            RunTo(player, SimulatorFsm.LoginMenu);
            var loginFsm = player.Container.Resolve<ProductFsmFactory>().CreateLoginFsm().GetComponent<PlayMakerFSM>();
            loginFsm.FsmVariables.FindFsmString(SimulatorFsm.Cpf).Value = cpf;
            player.SimulatorFsm.SendEvent(SimulatorFsm.CpfRead);
            loginFsm.SendEvent(SimulatorFsm.CpfRead);
        }

        /// <summary>
        /// The trainee chooses the exercise template (the product's first when null) and accepts it: the main menu's free
        /// practice (the product's first) with the parameters given that its rows offer moved to their values and its accept
        /// button clicked; another as the exercise's parameter screens leave it (AbstractParametersHComponent.SaveParameters).
        /// Returns the parameters given that no row took.
        /// </summary>
        public static (string key, string value)[] ChooseExercise(Player player, string exerciseId, params (string key, string value)[] parameters)
        {
            RunTo(player, SimulatorFsm.MainMenu);
            var configuration = player.Container.Resolve<IConfiguration>();
            var context = player.Container.Resolve<IContextService>();
            ExerciseTemplate template;
            if ((exerciseId ?? configuration.ProductExercises.First()) == configuration.ProductExercises.First())
            {
                var menu = UnityEngine.Object.FindObjectOfType<HCOM_FreePracticeMenu>();
                var left = parameters.Where(parameter => ChooseOnRow(menu, parameter.key, parameter.value) == null).ToArray();
                UnityEngine.Object.FindObjectOfType<HDES_FreePracticeMenu>().AcceptButton.GetComponent<HButton>().OnPointerClick(new PointerEventData(EventSystem.current));
                return left;
            }

            if (configuration.ExerciseTemplatesDB.TryGetValue(exerciseId, out template))
            {
                context.CurrentExerciseConfiguration = new ExerciseConfiguration(template);
                context.ValidateParameters(template.Parameters.ToDictionary(p => p.key, p => p.value));
            }

            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            return parameters;
        }

        /// <summary>
        /// The trainee clicks the main menu's row of the free practice's parameter (which selects it) and its > until it
        /// holds the value; null where the menu has no row for it.
        /// </summary>
        public static HWID_ExerciseParameterHSelectionButton ChooseOnRow(HCOM_FreePracticeMenu menu, string key, string value)
        {
            var row = menu.MenuGrid.GetComponentsInChildren<HWID_ExerciseParameterHSelectionButton>().FirstOrDefault(r => r.name == "Param_" + key);
            if (row == null)
            {
                return null;
            }

            Click(row.gameObject);
            for (int clicks = 0; clicks < 10 && menu.GetParameter(key) != value; clicks++)
            {
                Click(row.RightArrowButton.gameObject);
            }

            Assert.Equal(value, menu.GetParameter(key));
            return row;
        }

        /// <summary>A click of the mouse on the control: what the event system sends its handlers (press, which selects it, release, click).</summary>
        public static void Click(UnityEngine.GameObject control)
        {
            var click = new PointerEventData(EventSystem.current);
            foreach (var handler in control.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(click);
            }

            foreach (var handler in control.GetComponents<IPointerUpHandler>())
            {
                handler.OnPointerUp(click);
            }

            foreach (var handler in control.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(click);
            }
        }

        /// <summary>What the replay list leaves when the recording is chosen.</summary>
        public static void ChooseReplay(Player player, string replayFile)
        {
            RunTo(player, SimulatorFsm.ReplayMenu);
            player.Container.Resolve<IContextService>().SetVariableValue("ReplayFilePath", replayFile);
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
        }

        /// <summary>
        /// Boots the start behind the checks, logs the free trainee in, chooses the exercise and confirms it (in Replay
        /// mode chooses the recording), and runs frames until it is loaded.
        /// </summary>
        public static Player LoadExercise(string exerciseId = null, Mode mode = Mode.Simulation, Action<DiContainer> extraBindings = null)
        {
            var player = Boot(mode, exerciseId, extraBindings);
            if (mode == Mode.Replay)
            {
                ChooseReplay(player, exerciseId);
            }
            else
            {
                EnterCpf(player, FreeTrainee);
                ChooseExercise(player, exerciseId);
                RunTo(player, SimulatorFsm.ExerciseConfirmation);
                player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            }

            Assert.True(Engine.RunUntil(() => player.Ready || player.FailReason != null, 1800) && player.Ready, player.FailReason);
            return player;
        }

        /// <summary>As LoadExercise, with the parameters that the trainee changed on the exercise's options.</summary>
        public static Player LoadExerciseWith(string exerciseId, params (string key, string value)[] parameters)
        {
            return LoadExerciseWith(exerciseId, null, parameters);
        }

        /// <summary>As LoadExerciseWith, in a start with the extra bindings given.</summary>
        public static Player LoadExerciseWith(string exerciseId, Action<DiContainer> extraBindings, params (string key, string value)[] parameters)
        {
            var player = Boot(Mode.Simulation, exerciseId, extraBindings);
            EnterCpf(player, FreeTrainee);
            var left = ChooseExercise(player, exerciseId, parameters);
            RunTo(player, SimulatorFsm.ExerciseConfirmation);
            foreach (var (key, value) in left)
            {
                player.Container.Resolve<IContextService>().OriginalExerciseParameteres[key] = value;
            }

            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            Assert.True(Engine.RunUntil(() => player.Ready || player.FailReason != null, 1800) && player.Ready, player.FailReason);
            return player;
        }
    }
}
