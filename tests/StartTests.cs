using Host;
using TellaDor.SimulatorModes;
using Xunit;

namespace Program.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheProductExerciseToReady()
        {
            var player = new Player(Mode.Simulation, null);
            player.Boot();

            Assert.True(player.Run(1800), player.FailReason);
            Assert.True(player.Orchestrator.OrchestratorReady);
        }

        [Fact]
        public void StartWithoutAUsableExerciseEndsInTheLoadFailure()
        {
            var player = new Player(Mode.Simulation, "NoSuchExercise");
            player.Boot();

            Assert.False(player.Run(1800));
            Assert.Contains("Configuration is Null", player.FailReason);
        }
    }
}
