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
            var player = BehindTheChecks.LoadExercise(null, Mode.Simulation);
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
