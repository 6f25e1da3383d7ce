using System.Linq;
using Host;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    public class HudTests
    {
        [Fact]
        public void TheLoginScreenIsShownAndItsCpfDigitsLogTheTraineeIn()
        {
            var player = BehindTheChecks.Boot();
            BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);
            Engine.Run(3);
            var gui = player.Container.Resolve<IGUIService>();
            var screen = (AbstractHScreen)gui.CurrentScreen;
            var digits = screen.GetComponentInChildren<HDES_CPFDigits>().grid.GetComponentsInChildren<HUD_E_CPFDigit>();
            foreach (var digit in digits)
            {
                digit.OnMove(new AxisEventData(EventSystem.current) { moveDir = MoveDirection.Up });
            }
            digits.Last().OnSubmit(new BaseEventData(EventSystem.current));
            BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            Engine.Run(2);
            screen = (AbstractHScreen)gui.CurrentScreen;
            System.Console.WriteLine("SCREEN " + screen.name + " student " + screen.GetComponentInChildren<HDES_StudentInfo>().studentName.text);
            screen.GetComponentInChildren<HDES_MainMenu>().FreePracticeSelectable.GetComponent<HButton>().OnPointerClick(new PointerEventData(EventSystem.current));
            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            Engine.Run(2);
            screen = (AbstractHScreen)gui.CurrentScreen;
            System.Console.WriteLine("SCREEN " + screen.name);
            screen.GetComponentInChildren<HDES_ExerciseConfirm>().acceptButton.GetComponent<HButton>().OnPointerClick(new PointerEventData(EventSystem.current));
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise, 1800);
            Engine.Run(10);
            System.Console.WriteLine("SCREEN " + ((AbstractHScreen)gui.CurrentScreen).name);
            foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>()) System.Console.WriteLine("TEXT " + t.name + " = " + t.text);
        }
    }
}
