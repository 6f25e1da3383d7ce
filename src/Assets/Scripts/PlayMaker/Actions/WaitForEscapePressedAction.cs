/*
 * Waits in its state for the input action with id 101, then sends EscapeEndEvent and finishes. The
 * handler is subscribed on entry and removed both by the handler itself and on exit, so it fires
 * at most once per visit.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Log;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class WaitForEscapePressedAction : FsmStateAction
    {
        /// <summary>
        /// The same id is used to subscribe and for both unsubscribe calls, so all three refer to
        /// the same button action.
        /// </summary>
        public const int EscapeInputAction = 101;

        [UIHint(UIHint.FsmEvent)]      
        public FsmEvent EscapeEndEvent;

        [Inject]
        private IInputService _inputService;

        protected readonly IExtendedLogger logger = LogManager.Instance.GetLogger();

        [Inject]
        private IContextService contextService;

#region Actions
        public override void OnEnter()
        {
            base.OnEnter();            
            _inputService.SubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
        }

        public override void OnExit()
        {
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            base.OnExit();
        }

#endregion

#region Virtual
        /// <summary>
        /// Unsubscribing here, before the event is sent, ensures a further press cannot run the
        /// handler again while the state is being left.
        /// </summary>
        private void OnEscapePressed(InputEventData eventData)
        {
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);

                Fsm.Event(EscapeEndEvent);
                Finish();
        }

#endregion
    }
}
