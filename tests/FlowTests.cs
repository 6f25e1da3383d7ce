using System.Collections.Generic;
using System.Linq;
using Host;
using Rewired;
using SMKsocratesCOMDLL;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Program.Tests
{
    public class FlowTests
    {
        [Fact]
        public void AScheduledExerciseShowsItsDurationRunsUntilEscapeThenTheLmsGetsItsEndAndTheWholeResultsAreShown()
        {
            var player = BehindTheChecks.Boot();
            BehindTheChecks.EnterCpf(player, "22222222222");
            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            var context = player.Container.Resolve<IContextService>();
            Assert.Equal("1800", context.OriginalExerciseParameteres["SESSION_TIME"]);
            Assert.Contains(Object.FindObjectsOfType<HDES_InfoParam>(), row => row.m_Title.text == "Duración" && row.transform.Find("m_value").GetComponent<Text>().text == "30 minutos");
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise, 1800);
            var session = SocratesServer.Sessions.Last();
            Assert.Equal("T-2", session.StudentID);
            Assert.True(player.SimulatorFsm.FsmVariables.FindFsmBool(SimulatorFsm.HeadTracking).Value);

            ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI").SetButtonValue("EscapePressed", true);
            var ended = CoreTests.Logged(() => BehindTheChecks.RunTo(player, SimulatorFsm.Results, 600));

            Assert.DoesNotContain(ended, line => line.StartsWith("Exception"));
            Assert.True(session.Ended);
            Assert.Equal("10", context.GetVariableValue<string>("ExerciseCalification"));
            Assert.IsType<HUDExcerciseStatisticsScreenData>(player.SimulatorFsm.FsmVariables.FindFsmObject("ScreenData").Value);
            Assert.Equal("APTO", Object.FindObjectOfType<HDES_Results>().SubtittleText.text);
            var results = Object.FindObjectOfType<HDES_ResultsParamDescription>();
            Assert.Equal(new[] { "30 MINUTOS", "x0" }, new[] { results.DescriptionsRowExerciseTimeText.text, results.InfractionText.text });
            Assert.Equal("Bruno Scheduled", Object.FindObjectOfType<HDES_StudentInfo>().studentName.text);
        }

        [Fact]
        public void EscapeEndsTheExerciseAndTheResultsAcceptLogsOutAndQuitsWithoutASecondLoad()
        {
            var player = BehindTheChecks.LoadExercise();
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            var onGui = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");

            onGui.SetButtonValue("EscapePressed", true);
            var ended = CoreTests.Logged(() => BehindTheChecks.RunTo(player, SimulatorFsm.Results, 600));
            Assert.DoesNotContain(ended, line => line.StartsWith("Exception"));
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);

            var logged = CoreTests.Logged(() => Assert.True(player.Run(60), player.SimulatorFsm.ActiveStateName));
            Assert.Equal("Quit", player.SimulatorFsm.ActiveStateName);
            Assert.Empty(SocratesServer.LoggedIn);
            Assert.Contains(logged, line => line.EndsWith(">>Proceso final batch"));
        }

        [Fact]
        public void TheLoginMenusUpdateButtonHandsOverToTheUpdaterAndQuits()
        {
            var player = BehindTheChecks.Boot();
            BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);

            player.SimulatorFsm.SendEvent(SimulatorFsm.Update);

            Assert.True(player.Run(2));
            Assert.Equal("LaunchUpdate", player.SimulatorFsm.ActiveStateName);
        }

        [Fact]
        public void WithoutTheLmsTheInteropAnswersFromItsFilesAndAGuestPractises()
        {
            var overrides = new List<Param> { new Param("Configuration_EnableWebservices", "0") };
            var player = BehindTheChecks.LoadExercise(null, Mode.Simulation, c => c.Bind<List<Param>>().WithId("overrideParams").FromInstance(overrides));

            var context = player.Container.Resolve<IContextService>();
            Assert.Equal("menu_guest", context.CurrentStudent.Name);
            Assert.Equal("OFFLINE", context.GetVariableValue<string>("SessionID"));
            Assert.Empty(SocratesServer.Sessions);
        }

        [Fact]
        public void ATraineeWhoseFingerprintDoesNotMatchEndsInTheLoginError()
        {
            var player = BehindTheChecks.Boot();
            player.Container.Resolve<IContextService>().CurrentStudent.FingerprintTextFIR = "FIR-SOMEONE-ELSE";

            BehindTheChecks.EnterCpf(player, BehindTheChecks.FreeTrainee);

            BehindTheChecks.RunTo(player, SimulatorFsm.LoginError);
            Assert.Contains("fingerprint does not match", player.PopupText);
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            Assert.Equal(SimulatorFsm.LoginMenu, player.SimulatorFsm.ActiveStateName);
        }
    }
}
