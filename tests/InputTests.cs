using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using Rewired;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Program.Tests.Keys;

namespace Program.Tests
{
    public class InputTests
    {
        [Fact]
        public void AButtonFedToThePlayersControllerReachesTheInputServiceOncePerPress()
        {
            var player = BehindTheChecks.LoadExercise();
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

        [Fact]
        public void KeyLinesOnStandardInputDriveTheMappedActionsAndAnUnmappedKeyChangesNothing()
        {
            var player = BehindTheChecks.LoadExercise();
            var input = player.Container.Resolve<IInputService>();
            using (new Host.KeyboardLines(new StringReader("press W\npress D\nwait 5\nrelease W\nrelease D\npress RightWindows\nnot a key line\n")))
            {
                Assert.True(Engine.RunUntil(() => input.GetAxis(RewiredActions.Vehicle_Throttle) == 1f, 10));
                Assert.Equal(1f, input.GetAxis(RewiredActions.Vehicle_Wheel));
                Assert.Equal(0f, input.GetAxis(RewiredActions.Vehicle_Brake));

                Assert.True(Engine.RunUntil(() => Input.GetKey(KeyCode.RightWindows), 10));
                Engine.Run(2);
                Assert.DoesNotContain(input.GetActionAxis(), id => input.GetAxis(id) != 0f);
                Assert.False(input.GetAnyButton());
                Input.SetKey(KeyCode.RightWindows, false);
            }
        }

        [Fact]
        public void TheFiltersLatchTheSwitchesInvertTheAidsAndBuildTheHandAcceleratorUp()
        {
            var player = BehindTheChecks.LoadExercise();
            var input = player.Container.Resolve<IInputService>();
            Assert.False(input.GetButton(RewiredActions.Special_Systems_ABS));
            Assert.True(input.GetButton(RewiredActions.Special_Systems_ESP));
            Assert.False(input.GetButton(RewiredActions.Vehicle_Key1));

            Tap(KeyCode.K);
            Tap(KeyCode.U);
            Assert.True(input.GetButton(RewiredActions.Vehicle_Key1));
            Assert.True(input.GetButton(RewiredActions.Special_Systems_ABS));
            Tap(KeyCode.K);
            Assert.False(input.GetButton(RewiredActions.Vehicle_Key1));

            Input.SetKey(KeyCode.KeypadMultiply, true);
            float accelerator = 0f;
            for (int frame = 0; frame < 30; frame++)
            {
                Engine.Run(1);
                accelerator = input.GetAxis(RewiredActions.Machinery_HandAccelerator);
            }

            Input.SetKey(KeyCode.KeypadMultiply, false);
            Assert.InRange(accelerator, 0.4f, 0.6f);
        }

        [Fact]
        public void OnScreenNetworkAndCodeButtonsPressAnActionForOneFrameAndTheMissingBoardPressesNothing()
        {
            var player = BehindTheChecks.LoadExercise();
            var input = player.Container.Resolve<IInputService>();
            int horn = 0;
            input.SubscribeButtonPressed(data => horn++, RewiredActions.Vehicle_Horn);
            var horns = ReInput.mapping.Actions.First(action => action.id == RewiredActions.Vehicle_Horn);

            OnGUIControllerForRewired.Instance.SetAction(horns, true);
            Engine.Run(2);
            player.Container.Resolve<INetworkMessageService>().ServerSendMessageToAll(NetMessageType.PI_EVENT, new PIEventNetMessage(RewiredActions.Vehicle_Horn));
            Engine.Run(3);
            player.Container.Resolve<FalseEventsControllerForRewired>().ThrowsAction(RewiredActions.Vehicle_Horn);
            Engine.Run(2);

            Assert.Equal(3, horn);
            Assert.False(input.GetAnyButton());
            Assert.Equal(BabelInput.InitStatusCode.ModuleError, BabelInput.initStatusCode);
        }

        [Fact]
        public void TheMapServiceSwitchesTheCameraKeysAndTheKeyboardLayout()
        {
            var player = BehindTheChecks.LoadExercise();
            var input = player.Container.Resolve<IInputService>();
            var maps = player.Container.Resolve<IInputMapService>();
            Assert.True(maps.IsPlayerEnabled(PlayerInput.Automotive.ToString()));
            Assert.Equal(new[] { "Default" }, maps.GetAllLayouts());

            maps.SetMapEnabled("Camera", false);
            Input.SetKey(KeyCode.UpArrow, true);
            Engine.Run(1);
            Assert.False(input.GetButton(RewiredActions.Camera_HeadUp));
            Assert.Equal(1f, input.GetAxis(RewiredActions.Rearviews_VerticalAdjustment));
            maps.SetMapEnabled("Camera", true);
            Engine.Run(1);
            Assert.True(input.GetButton(RewiredActions.Camera_HeadUp));

            maps.SetKeyboardMapEnabled(false);
            Engine.Run(1);
            Assert.False(maps.IsLayoutEnabled("Default"));
            Assert.Equal(0f, input.GetAxis(RewiredActions.Rearviews_VerticalAdjustment));
            var setLayout = new SetKeyboardModeAction { KeyboadMode = KeyboarMode.Default };
            player.Container.Inject(setLayout);
            setLayout.OnEnter();
            Engine.Run(1);
            Input.SetKey(KeyCode.UpArrow, false);
            Assert.True(maps.IsLayoutEnabled("Default"));
            Assert.True(input.GetButton(RewiredActions.Camera_HeadUp));
        }

        [Fact]
        public void TheHeadTrackingActionFindsTheTrackerReady()
        {
            var player = BehindTheChecks.LoadExercise();
            var action = new HeadTrackingAction { EnableHT = new FsmBool() };
            player.Container.Inject(action);

            action.OnEnter();

            Assert.True(action.EnableHT.Value);
        }
    }
}
