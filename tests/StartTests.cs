using System.Collections.Generic;
using Host;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using Xunit;

namespace Program.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartRunsTheLicenceChecksFirstAndEndsRefused()
        {
            var player = new Player(Mode.Simulation, null);
            player.Boot();

            Assert.False(player.Run(1800));
            Assert.True(player.Refused);
            Assert.StartsWith("ERROR: 34.2", player.PopupText);
            Assert.False(player.Container.Resolve<IOrchestrator>().OrchestratorReady);
        }

        [Fact]
        public void SimFleetRefusesTheSimulatorWhateverTheWebServicesSetting()
        {
            var overrides = new List<Param> { new Param("Configuration_EnableWebservices", "0") };
            var player = new Player(Mode.Simulation, null, c => c.Bind<List<Param>>().WithId("overrideParams").FromInstance(overrides));
            player.Boot();
            Assert.False(player.Run(1800));
            var simFleet = player.Container.Resolve<ISimFleetService>();
            WSResult checkSim = null;
            simFleet.OnCheckSimResult += result => checkSim = result;

            simFleet.SynchronousValidateSystem();

            Assert.True(checkSim.IsError());
        }

        [Fact]
        public void AnExerciseThatCannotBeConfiguredEndsInTheLoadFailure()
        {
            var player = BehindTheChecks.Boot();
            BehindTheChecks.EnterCpf(player, BehindTheChecks.FreeTrainee);
            BehindTheChecks.ChooseExercise(player, "NoSuchExercise");
            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);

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
