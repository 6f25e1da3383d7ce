/*
 * PlayMaker actions that turn passenger-service and vehicle-perception events into FSM
 * transitions. Each action subscribes its handler when the state is entered and removes it on
 * exit, so handlers fire only while the state is active. In the passenger actions, passengerEvent
 * picks which service event is watched (boarding or stop) and passengerType filters the payload.
 * When no passenger service is bound, those actions do nothing. EnterBusStop stores the stop it
 * reports in an FSM object, and ExitBusStop compares against that object, so only leaving that
 * stop fires its event. PassengersFlowEnd also checks vehicle speed and raises an infraction event
 * when the vehicle moves.
 */
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Passengers")]
    [Tooltip("Transition if passenger flow started")]
    public class PassengersFlowStart : FsmStateAction
    {
        /// <summary>
        /// Optional injection leaves this null when no passenger service is bound, which OnEnter
        /// and OnExit check for.
        /// </summary>
        [Inject(Optional = true)] private IPassengersService passengersService;
        public FsmEvent FlowStartedEvent;
        public FsmEvent ResetRequestEvent;
        public PassengerEvent passengerEvent;
        public PassengerType passengerType;

        public override void OnEnter()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // Only BoardingRequest and StopRequest attach a handler here; the release-all
            // subscription below is added in every case.
            switch (passengerEvent)
            {
                case PassengerEvent.BoardingRequest:
                    passengersService.OnBoardingStart += OnEventStart;
                    break;
                case PassengerEvent.StopRequest:
                    passengersService.OnUnboardingStart += OnEventStart;
                    break;
            }

            // ResetRequestEvent fires whenever all passenger requests are released, whatever
            // passengerEvent and passengerType are.
            passengersService.OnReleaseAllPassengersRequests += OnRemoveRequests;
        }

        void OnRemoveRequests()
        {
            if (ObjectUtil.IsNotNull(ResetRequestEvent))
            {
                Fsm.Event(ResetRequestEvent);
            }
        }

        private void OnEventStart(PassengerType passenger)
        {
            // Events for other passenger types are ignored, so several of these actions can wait
            // on the same service for different types.
            if (passengerType.Equals(passenger) && ObjectUtil.IsNotNull(FlowStartedEvent))
            {
                Fsm.Event(FlowStartedEvent);
            }
        }

        public override void OnExit()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // Mirrors the switch in OnEnter so the same handler is removed; passengerEvent has to
            // keep its value while the state is active for the right event to be unsubscribed.
            switch (passengerEvent)
            {
                case PassengerEvent.BoardingRequest:
                    passengersService.OnBoardingStart -= OnEventStart;
                    break;
                case PassengerEvent.StopRequest:
                    passengersService.OnUnboardingStart -= OnEventStart;
                    break;
            }

            passengersService.OnReleaseAllPassengersRequests -= OnRemoveRequests;
        }
    }

    [ActionCategory("Passengers")]
    [Tooltip("Transition if passenger flow finish")]
    public class PassengersFlowEnd : FsmStateAction
    {
        private IPassengersService passengersService;
        private IVehicleService vehicleService;
        private IVehicle query;
        public FsmEvent FlowFinishedEvent;
        public FsmEvent InfractionEvent;
        public PassengerEvent passengerEvent;
        public PassengerType passengerType;

        [Inject]
        public void PostInject([InjectOptional] IPassengersService pService, IVehicleService vService)
        {
            passengersService = pService;
            vehicleService = vService;
        }

        public override void OnEnter()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            switch (passengerEvent)
            {
                case PassengerEvent.BoardingRequest:
                    passengersService.OnBoardingCompleted += OnEventEnd;
                    break;
                case PassengerEvent.StopRequest:
                    passengersService.OnUnboardingCompleted += OnEventEnd;
                    break;
            }

            // Speed is checked on entry as well as on every update, so a vehicle that is already
            // moving raises the infraction at once.
            IsMoving();
        }

        void IsMoving()
        {
            // Threshold is 1 km/h: 0.8 sends nothing, while 3.5 sends InfractionEvent on every
            // check that sees that speed.
            if (vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > 1f
                && ObjectUtil.IsNotNull(InfractionEvent))
            {
                Fsm.Event(InfractionEvent);
            }
        }

        public override void OnUpdate()
        {
            IsMoving();
        }

        private void OnEventEnd(PassengerType passenger)
        {
            if (passengerType.Equals(passenger) && ObjectUtil.IsNotNull(FlowFinishedEvent))
            {
                Fsm.Event(FlowFinishedEvent);
            }
        }

        public override void OnExit()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // Only the completion handler is removed; this action adds no release-all
            // subscription.
            switch (passengerEvent)
            {
                case PassengerEvent.BoardingRequest:
                    passengersService.OnBoardingCompleted -= OnEventEnd;
                    break;
                case PassengerEvent.StopRequest:
                    passengersService.OnUnboardingCompleted -= OnEventEnd;
                    break;
            }
        }
    }

    [ActionCategory("Passengers")]
    [Tooltip("Passenger Requests from PI events")]
    public class PassengerRequests : FsmStateAction
    {
        [Inject(Optional = true)] private IPassengersService passengersService;
        public FsmEvent TransitionEvent;
        public PassengerEvent passengerEvent;
        public PassengerType passengerType;

        public override void OnEnter()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // Boarding listens to the same start event as PassengersFlowStart, but a stop listens
            // to the unboard request event rather than to the unboarding start.
            switch (passengerEvent)
            {
                case PassengerEvent.BoardingRequest:
                    passengersService.OnBoardingStart += OnPassengersRequest;
                    break;
                case PassengerEvent.StopRequest:
                    passengersService.OnUnboardPassengersRequest += OnPassengersRequest;
                    break;
            }
        }

        void OnPassengersRequest(PassengerType passenger)
        {
            // Only requests for the configured passenger type send the transition.
            if (passenger.Equals(passengerType) && ObjectUtil.IsNotNull(TransitionEvent))
            {
                Fsm.Event(TransitionEvent);
            }
        }

        public override void OnExit()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            switch (passengerEvent)
            {
                case PassengerEvent.BoardingRequest:
                    passengersService.OnBoardingStart -= OnPassengersRequest;
                    break;
                case PassengerEvent.StopRequest:
                    passengersService.OnUnboardPassengersRequest -= OnPassengersRequest;
                    break;
            }
        }
    }

    [ActionCategory("Passengers")]
    [Tooltip("Transition if the bus get in a bus stop")]
    public class EnterBusStop : FsmStateAction
    {
        IVehicleService vehicleService;
        IVehiclePerceptionController vehiclePerception;
        public FsmEvent EnterBusStopEvent;
        public FsmObject BusStopSelected;

        [Inject]
        public void Inject(IVehicleService vService)
        {
            vehicleService = vService;
        }

        public override void OnEnter()
        {
            // The perception controller is taken from the main vehicle on the first entry and
            // reused afterwards, so a main vehicle must exist by then.
            if (ObjectUtil.IsNull(vehiclePerception))
            {
                vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            }
            vehiclePerception.OnBusStopEnter += OnBusStopEnter;
        }

        public override void OnExit()
        {
            // Removes the handler added in OnEnter, so stops reached after the state is left are
            // ignored.
            vehiclePerception.OnBusStopEnter -= OnBusStopEnter;
        }

        void OnBusStopEnter(BusStopPassengersDescriptor busStop)
        {
            if (ObjectUtil.IsNotNull(EnterBusStopEvent))
            {
                // The stop is stored before the event is sent, so ExitBusStop can match it when it
                // shares the same FsmObject variable.
                BusStopSelected.Value = busStop;
                Fsm.Event(EnterBusStopEvent);
            }
        }
    }

    [ActionCategory("Passengers")]
    [Tooltip("Transition if the bus gets out of the bus stop")]
    public class ExitBusStop : FsmStateAction
    {
        IVehicleService vehicleService;
        IVehiclePerceptionController vehiclePerception;
        public FsmEvent ExitBusStopEvent;
        public FsmObject BusStopSelected;

        [Inject]
        public void Inject(IVehicleService vService)
        {
            vehicleService = vService;
        }

        public override void OnEnter()
        {
            if (ObjectUtil.IsNull(vehiclePerception))
            {
                // Same lazy lookup as EnterBusStop: fetched on the first entry and cached.
                vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            }
            vehiclePerception.OnBusStopMissing += OnBusStopExit;
        }

        void OnBusStopExit(BusStopPassengersDescriptor busStop)
        {
            // With no stop variable or no event set, a missing-stop notification does nothing.
            if (ObjectUtil.IsNull(BusStopSelected) || ObjectUtil.IsNull(ExitBusStopEvent))
            {
                return;
            }
            // Only the stop stored by EnterBusStop triggers the event; a notice about any other
            // stop is ignored.
            if (BusStopSelected.Value == busStop)
            {
                Fsm.Event(ExitBusStopEvent);
            }
        }

        public override void OnExit()
        {
            vehiclePerception.OnBusStopMissing -= OnBusStopExit;
        }
    }
}
