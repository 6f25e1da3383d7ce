using System.IO;
using Host;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using Xunit;

namespace Program.Tests
{
    public class ReplayTests
    {
        [Fact]
        public void ARecordedExerciseIsWrittenAtItsEndAndLoadsAgainInReplayMode()
        {
            var simulation = BehindTheChecks.LoadExercise(null, Mode.Simulation);
            var recorded = Path.Combine("Temp", "replay_" + simulation.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID") + ".smkrz");
            File.Delete(recorded);

            simulation.Orchestrator.InvokeEndExercise();

            Assert.True(File.Exists(recorded));
            var replay = BehindTheChecks.LoadExercise(recorded, Mode.Replay);
            File.Delete(recorded);
            BehindTheChecks.RunTo(replay, SimulatorFsm.Replay);

            replay.Container.Resolve<ExitGUIControlSignal>().Fire();

            BehindTheChecks.RunTo(replay, SimulatorFsm.ReplayMenu, 600);
        }
    }
}
