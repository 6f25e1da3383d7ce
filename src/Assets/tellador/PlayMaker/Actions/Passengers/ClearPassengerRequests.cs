/*
 * Raises ClearRequestsEvent once no passenger requests remain. While the state is active, it
 * listens to four release and completion events from the passenger service, and after each one it
 * asks whether any request is still pending.
 */
using HutongGames.PlayMaker;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Passengers")]
    [Tooltip("Reset passenger requests")]
    public class ClearPassengerRequests : FsmStateAction
    {
        [InjectOptional]
        private IPassengersService passengersService;

        public FsmEvent ClearRequestsEvent;

        public override void OnEnter()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // No check is made on entry, so the event can only fire in response to one of these
            // four notifications.
            passengersService.OnReleaseAllPassengersRequests += OnReleaseEvent;
            passengersService.OnReleaseUnboardPassengersRequest += OnReleaseEvent;
            passengersService.OnUnboardingCompleted += OnReleaseEvent;
            passengersService.OnBoardingCompleted += OnReleaseEvent;
        }

        private void OnReleaseEvent()
        {
            // Adapts the parameterless events to the typed handler; the type passed is never used.
            OnReleaseEvent(PassengerType.Common);
        }

        private void OnReleaseEvent(PassengerType passenger)
        {
            // After a release, the event is raised only if nothing is still pending and the event
            // is set.
            if (!passengersService.AnyRequest() && ObjectUtil.IsNotNull(ClearRequestsEvent))
            {
                Fsm.Event(ClearRequestsEvent);
            }
        }

        public override void OnExit()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // Each handler added in OnEnter is removed here, behind the same null guard.
            passengersService.OnReleaseAllPassengersRequests -= OnReleaseEvent;
            passengersService.OnReleaseUnboardPassengersRequest -= OnReleaseEvent;
            passengersService.OnUnboardingCompleted -= OnReleaseEvent;
            passengersService.OnBoardingCompleted -= OnReleaseEvent;
        }
    }
}
