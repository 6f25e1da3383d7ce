using Rewired;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    public class InputTests
    {
        [Fact]
        public void AButtonFedToThePlayersControllerReachesTheInputServiceOncePerPress()
        {
            var player = BehindTheChecks.LoadExercise(null, Mode.TrainingManager);
            var input = player.Container.Resolve<IInputService>();
            int pressed = 0;
            input.SubscribeButtonPressed(data => pressed++, RewiredActions.Debug_MonitorSettings);
            var onGui = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");

            onGui.SetButtonValue("MonitorSettings", true);
            Engine.Run(3);

            Assert.True(input.GetButton(RewiredActions.Debug_MonitorSettings));
            Assert.Equal(1, pressed);

            onGui.SetButtonValue("MonitorSettings", false);
            Engine.Run(2);
            Assert.False(input.GetButton(RewiredActions.Debug_MonitorSettings));
        }
    }
}
