using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.RemoteFile;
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
        public void TheDynamicsInfoButtonShowsTheTrucksThenTheTrailersTelemetryThenNone()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var vehicles = player.Container.Resolve<IVehicleService>();
            var truck = vehicles.MainVehicle.Transform.GetComponentInChildren<ExtendedTelemetryGUI>();
            var trailer = vehicles.Trailers[0].Transform.GetComponentInChildren<ExtendedTelemetryGUI>();
            var onGui = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");
            var shown = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                onGui.SetButtonValue("ShowDynamicsInfo", true);
                Engine.Run(1);
                onGui.SetButtonValue("ShowDynamicsInfo", false);
                Engine.Run(1);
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
