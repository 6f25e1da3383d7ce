/*
 * While its state is active, listens for the exit GUI signal, then sends ButtonEvent and finishes.
 * Listening starts on entry and stops on exit.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class WaitForExitButtonAction : FsmStateAction
    {
        [UIHintAttribute(UIHint.FsmEvent)]
        public FsmEvent ButtonEvent;

        [Inject]
        private readonly ExitGUIControlSignal _exitGUIControlSignal;

        /// <summary>
        /// The parameterless constructor leaves the signal field to [Inject]; the other constructor
        /// sets it directly.
        /// </summary>
        public WaitForExitButtonAction()
        {
        }

        public WaitForExitButtonAction(ExitGUIControlSignal exitGUIControlSignal)
        {
            _exitGUIControlSignal = exitGUIControlSignal;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _exitGUIControlSignal.Listen(OnReplayClosing);
        }

        public override void OnExit()
        {
            base.OnExit();
            _exitGUIControlSignal.Unlisten(OnReplayClosing);
        }

        private void OnReplayClosing()
        {
            Fsm.Event(ButtonEvent);
            Finish();
        }
    }
}
