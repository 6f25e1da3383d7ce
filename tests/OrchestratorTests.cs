using UnityEngine.StandIn;
using Host;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    public class OrchestratorTests
    {
        [Fact]
        public void FinalizingTheExerciseDisposesThePluginsAndUnloadsItsScene()
        {
            var player = new Player(Mode.Simulation, null);
            player.Boot();
            Assert.True(player.Run(1800), player.FailReason);
            Assert.True(SceneManager.GetSceneByName("Testland").isLoaded);
            Assert.NotNull(GameObject.Find("ExerciseFSM(Clone)"));

            bool finalized = false;
            player.Orchestrator.InvokeFinalizeInScene(() => finalized = true);
            Engine.Run(5);

            Assert.True(finalized);
            Assert.False(SceneManager.GetSceneByName("Testland").isLoaded);
            Assert.Null(GameObject.Find("ExerciseFSM(Clone)"));
        }
    }
}
