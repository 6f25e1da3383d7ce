using System.Collections.Generic;
using Host;
using TellaDor.Configuration;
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
            Assert.Equal("[43-1] Configuration is Null", player.FailReason);
        }

        [Fact]
        public void AGlobalServiceThatFailsStopsTheStartWithItsError()
        {
            var overrides = new List<Param> { new Param("Configuration_Language", "xx") };
            var player = new Player(Mode.Simulation, null, c => c.Bind<List<Param>>().WithId("overrideParams").FromInstance(overrides));
            player.Boot();

            Assert.False(player.Run(600));
            Assert.StartsWith("[39-1]", player.FailReason);
            Assert.False(player.Orchestrator.OrchestratorReady);
        }
    }
}
