/*
 * Holds its state until the exercise ends in one of three ways. The time manager's
 * OnExerciseCompleted sends TimeEndEvent. The input action with id 101 and the
 * SimClosingNetSessionSignal both send EscapeEndEvent. Each path then finishes the action. All
 * three handlers are attached on entry and detached on exit.
 */
using TellaDor.Log;
using TellaDor.Services;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class WaitForFSMToEndAction : FsmStateAction
    {
        /// <summary>
        /// Same id as in WaitForEscapePressedAction. It is passed to the subscribe call and to both
        /// unsubscribe calls.
        /// </summary>
        public const int EscapeInputAction = 101;

        [UIHint(UIHint.FsmEvent)]
        public FsmEvent TimeEndEvent;

        [UIHint(UIHint.FsmEvent)]
        public FsmEvent EscapeEndEvent;

        [Inject] private IInputService _inputService;
        [Inject] private SMKTimeManager _smkTimeManager;

        protected readonly IExtendedLogger logger = LogManager.Instance.GetLogger();
        [Inject] private readonly SimClosingNetSessionSignal simClosingSingal;
        public WaitForFSMToEndAction()
        {
        }

        /// <summary>
        /// Sets the closing signal directly; the parameterless constructor leaves it to field
        /// injection.
        /// </summary>
        public WaitForFSMToEndAction(SimClosingNetSessionSignal simClosingSingal)
        {
            this.simClosingSingal = simClosingSingal;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _inputService.SubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            _smkTimeManager.OnExerciseCompleted += OnTimeUp;
            simClosingSingal.Listen(OnSimClosing);
        }

        public override void OnExit()
        {
            base.OnExit();
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            simClosingSingal.Unlisten(OnSimClosing);
            _smkTimeManager.OnExerciseCompleted -= OnTimeUp;
        }

        private void OnTimeUp()
        {
            Fsm.Event(TimeEndEvent);
            Finish();
        }

        /// <summary>
        /// Only the input handler removes itself before raising its event. The timer and closing
        /// handlers rely on OnExit for removal.
        /// </summary>
        private void OnEscapePressed(InputEventData eventData)
        {
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            Fsm.Event(EscapeEndEvent);
            Finish();
        }

        private void OnSimClosing()
        {
            Fsm.Event(EscapeEndEvent);
            Finish();
        }
    }
}
