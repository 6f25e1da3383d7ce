using Rewired;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    public class CoreTests
    {
        [Fact]
        public void TheDebuggerOpensFromItsKeyAndShowsTheWindowsPickedInIt()
        {
            BehindTheChecks.LoadExercise();
            var onGui = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");
            Engine.Run(2);
            Assert.DoesNotContain("Debugger Manager", IMGUIPass.Drawn);

            onGui.SetButtonValue("ProfilingWindow", true);
            Engine.Run(2);
            onGui.SetButtonValue("ProfilingWindow", false);
            Assert.Contains("Debugger Manager", IMGUIPass.Drawn);
            foreach (var click in new[] { "System", "FPS", "Services", "Environment", "Debug", "Scenes" })
            {
                IMGUIPass.Click(click);
                Engine.Run(1);
            }

            Engine.Run(40);
            Assert.Contains("FPS: 60", IMGUIPass.Drawn);
            Assert.Contains("Weather: SUNNY", IMGUIPass.Drawn);
        }
    }
}
