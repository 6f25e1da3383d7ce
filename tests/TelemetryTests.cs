using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.RemoteFile;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using Xunit;
using Engine = UnityEngine.StandIn.Engine;

namespace Program.Tests
{
    public class TelemetryTests
    {
        [Fact]
        public void TheExerciseIsWrittenToItsTelemetryFileEachSecondWithTheReplayIndex()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var file = Path.Combine("Temp", "telemetry_" + player.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID") + ".smkt");
            var record = player.Container.Resolve<IRecordService>();

            Engine.Run(125);

            var lines = File.ReadLines(file).Select(line => line.Split(';')).ToList();
            Assert.Equal(new[] { "Timestamp", "PositionX", "PositionY", "PositionZ", "Velocity" }, lines[0].Take(5));
            Assert.Equal("Replay", lines[0].Last());
            Assert.Equal(new[] { "0", "1", "2" }, lines.Skip(1).Select(line => line[0]));
            Assert.All(lines, line => Assert.Equal(lines[0].Length, line.Length));
            var indexes = lines.Skip(1).Select(line => int.Parse(line.Last())).ToList();
            Assert.InRange(indexes[1] - indexes[0], 60, 61);
            Assert.InRange(record.CurrentIndex - indexes[2], 0, 60);
        }

        [Fact]
        public void TheDynamicsInfoKeyShowsTheTrucksThenTheTrailersTelemetryThenNone()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var vehicles = player.Container.Resolve<IVehicleService>();
            var truck = vehicles.MainVehicle.Transform.GetComponentInChildren<ExtendedTelemetryGUI>();
            var trailer = vehicles.Trailers[0].Transform.GetComponentInChildren<ExtendedTelemetryGUI>();
            var shown = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                Keys.Tap(UnityEngine.KeyCode.Help);
                shown.Add((truck.IsShowingData ? "truck" : "") + (trailer.IsShowingData ? "trailer" : ""));
            }

            Assert.Equal(new[] { "truck", "trailer", "" }, shown);
            Assert.StartsWith(vehicles.MainVehicle.Transform.name, truck.GetTelemetryText());
        }

        [Fact]
        public void TheSimulatorsReplaysAreIndexedFromTheirHeadersWhenItStarts()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var session = player.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID");
            var folder = player.Container.Resolve<RemoteFileManager>().GetDirectoryPath(RemoteFileConstants.LOCAL_DIRECTORY);
            player.Orchestrator.InvokeEndExercise();
            var replay = Path.Combine(folder, "replay_" + session + ".smkrz");
            File.Copy(Path.Combine("Temp", "replay_" + session + ".smkrz"), replay, true);
            try
            {
                player = BehindTheChecks.Boot();
                BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);

                var sessions = player.Container.Resolve<RemoteFileManager>().GetLocalFolderInfo();
                Assert.Contains(sessions, info => info.SessionId == session && info.Vehicle == "MERCEDES_ACTROS_TRAILER");
            }
            finally
            {
                File.Delete(replay);
            }
        }

        [Fact]
        public void TheInstructorListsASimulatorsReplaysFromItsShareUpdatesTheListAndCopiesTheChosenOne()
        {
            var simulator = BehindTheChecks.LoadExercise("FreePractice");
            var session = simulator.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID");
            // The address that the simulator announces to the instructors (its session's address on their list).
            var discovery = ((UnityEngine.Component)simulator.Container.Resolve<INetworkService>()).GetComponent<TellaDor.Services.SimNetworkDiscovery.SimNetworkDiscovery>();
            Assert.True(Engine.RunUntil(() => discovery.broadcastData.Contains(":"), 120));
            var address = discovery.broadcastData.Split(':')[0].Trim();
            simulator.Orchestrator.InvokeEndExercise();
            var recorded = new[] { "replay_" + session + ".smkrz", "telemetry_" + session + ".smkt" };

            var instructor = BootInstructor();
            var folder = instructor.Container.Resolve<RemoteFileManager>().GetDirectoryPath(RemoteFileConstants.LOCAL_DIRECTORY);
            var index = Path.Combine(folder, RemoteFileConstants.INFO_FILENAME);
            var indexed = File.ReadAllText(index);
            try
            {
                var list = ShowReplays(instructor, address);
                Assert.Equal(address, list.SimulatorPIText.text);
                Assert.DoesNotContain(Rows(list), row => row._SessionInfo.SessionId == session);

                // The recording reaches the simulator's replay folder, and the list is updated.
                foreach (var file in recorded)
                {
                    File.Copy(Path.Combine("Temp", file), Path.Combine(folder, file));
                }
                list.UpdateButton.onClick.Invoke();
                Assert.Equal("UpdateReplays", instructor.SimulatorFsm.ActiveStateName);
                BehindTheChecks.RunTo(instructor, NetworkFsm.SimulatorReplays);

                var first = Rows(list).First();
                Assert.Equal(session, first._SessionInfo.SessionId);
                Assert.Single(Rows(list), row => row._SessionInfo.SessionId == session);
                var recordedAt = DateTime.ParseExact(first.dateText.text + " " + first.hourText.text, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                Assert.InRange(DateTime.Now - recordedAt, TimeSpan.Zero, TimeSpan.FromMinutes(5));
                Assert.Equal("MERCEDES_ACTROS_TRAILER", first.vehicleText.text);

                // The row's load button copies the session's files from the share.
                Engine.Run(1);
                first.loadReplayButton.onClick.Invoke();
                Assert.All(recorded, file => Assert.Equal(File.ReadAllBytes(Path.Combine("Temp", file)), File.ReadAllBytes(RemoteFileConstants.COPY_PATH + file)));

                list.BackButton.onClick.Invoke();
                Assert.Equal(SimulatorFsm.Instructor, instructor.SimulatorFsm.ActiveStateName);
            }
            finally
            {
                foreach (var file in recorded)
                {
                    File.Delete(Path.Combine(folder, file));
                    File.Delete(Path.Combine("Temp", file));
                    File.Delete(RemoteFileConstants.COPY_PATH + file);
                }
                File.WriteAllText(index, indexed);
            }
        }

        [Fact]
        public void AShareThatCannotBeReadIsAnErrorThatTakesTheInstructorBackToTheSimulators()
        {
            var instructor = BootInstructor();
            var errors = new List<string>();
            instructor.Container.Resolve<ErrorGUIControlSignal>().Listen(errors.Add);

            // An address of this machine where no station shares its replay folder.
            ShowReplays(instructor, "127.0.0.2");

            Assert.Contains(@"\\127.0.0.2\Telemetry", errors.Single());
            BehindTheChecks.RunTo(instructor, SimulatorFsm.Instructor);
        }

        internal static Host.Player BootInstructor()
        {
            var instructor = BehindTheChecks.Boot(Mode.Instructor, null,
                c => c.Bind<List<Param>>().WithId("overrideParams").FromInstance(new List<Param> { new Param("Configuration_ProductModel", "SIMULATORPI") }));
            BehindTheChecks.RunTo(instructor, SimulatorFsm.Instructor);
            return instructor;
        }

        /// <summary>What the replay button of a simulator's session does (HFsmPISessionButton.LoadReplay); the list it shows.</summary>
        private static HDES_SimulatorReplays ShowReplays(Host.Player instructor, string address)
        {
            var context = instructor.Container.Resolve<IContextService>();
            context.SetVariableValue("Remote_IP", address);
            context.SetVariableValue("Remote_Serial_Number", "SN-TEST");
            instructor.SimulatorFsm.SendEvent("Replay");
            Engine.Run(1);
            return UnityEngine.Object.FindObjectOfType<HDES_SimulatorReplays>();
        }

        private static List<HFsmPIReplays> Rows(HDES_SimulatorReplays list) =>
            list.Grid.GetComponentsInChildren<HFsmPIReplays>().OrderBy(row => row.transform.GetSiblingIndex()).ToList();

        [Fact]
        public void ADrivingEventIsALineOfTheTraceFile()
        {
            Directory.CreateDirectory("Temp");
            var player = BehindTheChecks.Boot();
            var trace = player.Container.Resolve<IPersistentService>();

            player.Container.Resolve<IDrivingEventsService>().SaveDrivingEvent(new Stall());
            trace.Dispose();

            var file = Directory.GetFiles("Temp", "Telemetry_*.txt").OrderBy(name => name).Last();
            Assert.Equal(new[] { "12.5;Engine stalled" }, File.ReadAllLines(file));
        }

        private class Stall : IDrivingEvent
        {
            public float TimeStamp => 12.5f;

            public string Description => "Engine stalled";

            public string PersistentRepresentation => TimeStamp.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + Description;
        }
    }
}
