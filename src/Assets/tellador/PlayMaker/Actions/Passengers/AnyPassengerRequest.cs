/*
 * Raises TransitionEvent when passenger requests exist, whether they are already pending on entry
 * or arrive later. Both boarding and unboarding requests are listened for while the state is
 * active.
 */
using HutongGames.PlayMaker;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Passengers")]
    [Tooltip("Transition if it exists requests")]
    public class AnyPassengerRequest : FsmStateAction
    {
        public FsmEvent TransitionEvent;

        [InjectOptional]
        private IPassengersService passengersService;

        public override void OnEnter()
        {
            // With no passenger service injected, the action does nothing and never transitions.
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // Handlers are attached before checking existing requests, so a request arriving
            // between the check and the subscription is not missed.
            passengersService.OnUnboardPassengersRequest += OnRequest;
            passengersService.OnBoardPassengersRequest += OnRequest;

            if (passengersService.AnyRequest())
            {
                DoTransition();
            }
        }

        /// <summary>
        /// The passenger type is ignored; any request triggers the transition.
        /// </summary>
        private void OnRequest(PassengerType passengerType)
        {
            DoTransition();
        }

        private void DoTransition()
        {
            if (TransitionEvent != null)
            {
                Fsm.Event(TransitionEvent);
            }
        }

        /// <summary>
        /// The same null guard keeps unsubscription in step with OnEnter.
        /// </summary>
        public override void OnExit()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            passengersService.OnUnboardPassengersRequest -= OnRequest;
            passengersService.OnBoardPassengersRequest -= OnRequest;
        }
    }
}
