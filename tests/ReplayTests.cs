using System.IO;
using Host;
using TellaDor.SimulatorModes;
using Xunit;

namespace Program.Tests
{
    public class ReplayTests
    {
        [Fact]
        public void ARecordedExerciseIsWrittenAtItsEndAndLoadsAgainInReplayMode()
        {
            var simulation = new Player(Mode.Simulation, null);
            simulation.Boot();
            Assert.True(simulation.Run(1800), simulation.FailReason);
            var before = Directory.Exists("Temp") ? Directory.GetFiles("Temp", "*.smkrz") : new string[0];

            simulation.Orchestrator.InvokeEndExercise();

            var recorded = Assert.Single(Directory.GetFiles("Temp", "*.smkrz"), f => System.Array.IndexOf(before, f) < 0);
            var replay = new Player(Mode.Replay, recorded);
            replay.Boot();
            Assert.True(replay.Run(1800), replay.FailReason);
            File.Delete(recorded);
        }
    }
}
