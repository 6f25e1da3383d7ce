namespace TellaDor.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TellaDor.Services.Network.Messages;
    using TellaDor.Services.Passengers;
    using TellaDor.Services.Passengers.Managers;
    using TellaDor.Utils;
    using UnityEngine;
    using VehicleDynamics;
    using Zenject;

    /// <summary>
    /// The passengers of a bus exercise. The instructor's requests (the input actions that the instructor station presses)
    /// ask passengers of a type to board at the next bus stop, or a passenger on board to stop there. The bus stop manager,
    /// run here (Init with the exercise, OnUpdate each frame), chooses that stop, where the passengers who board wait on its
    /// boarding spots. When the bus stands still inside the chosen stop with a door open, those who asked to stop get off
    /// to the stop's unboarding spots, and those waiting get on, each to a place of the bus. Each passenger's FSM walks it:
    /// it gets the event BoardEvent or AlightEvent and ends in the state OnBoardState or AlightedState. The instructor's
    /// bus panel (IPIPassengersService) hears of each request served or withdrawn.
    /// </summary>
    public class PassengersService : MonoService, IPassengersService, IPIPassengersService, IBusStopPassengersManager, IBusPassengers
    {
        public const string BoardEvent = "BOARD";
        public const string AlightEvent = "ALIGHT";
        public const string OnBoardState = "OnBoard";
        public const string AlightedState = "Alighted";

        /// <summary>The variables of the passenger's FSM that the service fills before it sends the FSM an event: the
        /// passenger, its animation controller, the places of the bus and the spot where it gets off.</summary>
        public const string PassengerVariable = "passenger";
        public const string AnimatorVariable = "animator";
        public const string PlaceManagerVariable = "placeManager";
        public const string TargetVariable = "targetPosition";

        /// <summary>Below this speed, km/h, the bus stands still.</summary>
        private const float StoppedSpeed = 1f;

        [Inject] private IVehicleService vehicleService;
        [Inject] private IPassengerFactoryService passengerFactory;
        [Inject] private IInputService inputService;
        [Inject] private INetworkMessageService netService;
        [Inject] private DiContainer container;

        private BusStopManager busStopManager;
        private BusStopPassengersDescriptor selectedBusStop;
        private Dictionary<int, Action<InputEventData>> requestActions;
        private readonly List<PassengerType> boardRequests = new List<PassengerType>();
        private readonly List<PassengerType> stopRequests = new List<PassengerType>();
        private readonly List<Passenger> waiting = new List<Passenger>();
        private readonly List<Passenger> onBoard = new List<Passenger>();
        private readonly List<Passenger> moving = new List<Passenger>();
        private PassengerType? boarding;
        private PassengerType? unboarding;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action<PassengerType> OnBoardPassengersRequest;
        public event Action<PassengerType> OnUnboardPassengersRequest;
        public event Action<PassengerType> OnReleaseUnboardPassengersRequest;
        public event Action OnReleaseAllPassengersRequests;
        public event Action<PassengerType> OnBoardingStart;
        public event Action<PassengerType> OnBoardingCompleted;
        public event Action<PassengerType> OnUnboardingStart;
        public event Action<PassengerType> OnUnboardingCompleted;

        /// <summary>The stop request of the type was served or withdrawn: the panel may ask for it again.</summary>
        public event Action<PassengerType> OnNetRequestBusStop;

        /// <summary>The boarding request of the type was served or withdrawn: the panel may ask for it again.</summary>
        public event Action<PassengerType> OnNetUploadRequested;

        public event Action OnNetReleaseAllPassengersRequests;

        #region ISceneService

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, (int)ExceptionError.SERVICE_NOT_UNIQUE, (int)SeverityError.FATAL, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                }

                return;
            }

            requestActions = new Dictionary<int, Action<InputEventData>>
            {
                { RewiredActions.Passenger_StopRequestedByCommon, data => RequestUnboard(PassengerType.Common) },
                { RewiredActions.Passenger_StopRequestedByHandicapped, data => RequestUnboard(PassengerType.Handicapped) },
                { RewiredActions.Passenger_UploadRequestedByCommon, data => RequestBoard(PassengerType.Common) },
                { RewiredActions.Passenger_UploadRequestedByHandicapped, data => RequestBoard(PassengerType.Handicapped) },
                { RewiredActions.Passenger_ReleasePassengersRequests, data => ReleaseAllRequests() },
            };
            foreach (var request in requestActions)
            {
                inputService.SubscribeButtonPressed(request.Value, request.Key);
            }

            busStopManager = container.InstantiateComponent<BusStopManager>(gameObject);
            busStopManager.Init();

            // The instructor's bus panel (PIPassengersService) hears of each request served or withdrawn.
            OnNetRequestBusStop += type => netService.ServerSendMessageToOthers(NetMessageType.PASSENGERS_BUS_STOP, new PassengerRequestNetMessage(type));
            OnNetUploadRequested += type => netService.ServerSendMessageToOthers(NetMessageType.PASSENGERS_UPLOAD, new PassengerRequestNetMessage(type));
            OnNetReleaseAllPassengersRequests += () => netService.ServerSendMessageToOthers(NetMessageType.PASSENGERS_RELEASE_ALL, null);

            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void OnExerciseEndInScene()
        {
            foreach (var request in requestActions)
            {
                inputService.UnsubscribeButtonPressed(request.Value, request.Key);
            }

            if (busStopManager != null)
            {
                busStopManager.Finish();
            }

            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            waiting.Clear();
            onBoard.Clear();
            moving.Clear();
            boardRequests.Clear();
            stopRequests.Clear();
            selectedBusStop = null;
            boarding = null;
            unboarding = null;
        }

        #endregion

        #region IPassengersService

        public bool AnyRequest()
        {
            return boardRequests.Count > 0 || stopRequests.Count > 0;
        }

        public BusStopPassengersDescriptor GetSelectedBusStop()
        {
            return selectedBusStop;
        }

        #endregion

        #region IBusStopPassengersManager

        public void Init(BusStopPassengersDescriptor[] busStops)
        {
            // The stops stay empty until a boarding request: its passengers then wait at the stop the manager selects.
        }

        bool IBusStopPassengersManager.AnyRequest()
        {
            return boardRequests.Count > 0;
        }

        public void RequestStop(PassengerType type)
        {
            if (boardRequests.Contains(type))
            {
                return;
            }

            boardRequests.Add(type);
            if (selectedBusStop != null)
            {
                PlaceWaitingPassengers(type);
            }

            if (OnBoardPassengersRequest != null)
            {
                OnBoardPassengersRequest(type);
            }
        }

        public bool IsStopRequested(PassengerType type)
        {
            return boardRequests.Contains(type);
        }

        public void ClearRequest(PassengerType type)
        {
            if (!boardRequests.Remove(type))
            {
                return;
            }

            ReleaseWaitingPassengers(passenger => passenger.Type == type);
            if (OnNetUploadRequested != null)
            {
                OnNetUploadRequested(type);
            }
        }

        public void SelectBusStop(BusStopPassengersDescriptor busStop)
        {
            if (busStop == selectedBusStop)
            {
                return;
            }

            ReleaseWaitingPassengers(passenger => true);
            selectedBusStop = busStop;
            foreach (var type in boardRequests)
            {
                PlaceWaitingPassengers(type);
            }
        }

        public void ForgetBusStop()
        {
            ReleaseWaitingPassengers(passenger => true);
            selectedBusStop = null;
        }

        public void Near(BusStopPassengersDescriptor busStop)
        {
            // The passengers of the selected stop already wait on its spots.
        }

        #endregion

        #region IBusPassengers

        public bool AnyStopRequest()
        {
            return stopRequests.Count > 0;
        }

        #endregion

        #region Requests

        private void RequestBoard(PassengerType type)
        {
            if (busStopManager != null)
            {
                busStopManager.BoardPassengersRequest(type);
            }
        }

        private void RequestUnboard(PassengerType type)
        {
            if (stopRequests.Contains(type))
            {
                return;
            }

            stopRequests.Add(type);
            if (OnUnboardPassengersRequest != null)
            {
                OnUnboardPassengersRequest(type);
            }
        }

        private void ReleaseAllRequests()
        {
            if (busStopManager != null)
            {
                busStopManager.ReleaseAllRequests();
            }

            foreach (var type in stopRequests.ToArray())
            {
                stopRequests.Remove(type);
                if (OnReleaseUnboardPassengersRequest != null)
                {
                    OnReleaseUnboardPassengersRequest(type);
                }
            }

            if (OnReleaseAllPassengersRequests != null)
            {
                OnReleaseAllPassengersRequests();
            }

            if (OnNetReleaseAllPassengersRequests != null)
            {
                OnNetReleaseAllPassengersRequests();
            }
        }

        #endregion

        #region Passengers

        /// <summary>Passengers of the type wait on the free boarding spots of the selected stop (a wheelchair user alone).</summary>
        private void PlaceWaitingPassengers(PassengerType type)
        {
            var freeSpots = selectedBusStop.boardPassengers.Where(spot => spot.childCount == 0).ToList();
            int count = type == PassengerType.Handicapped ? Mathf.Min(1, freeSpots.Count) : freeSpots.Count;
            for (int i = 0; i < count; i++)
            {
                var passenger = (Passenger)passengerFactory.AcquirePassenger(type);
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(freeSpots[i], passenger.transform);
                waiting.Add(passenger);
            }
        }

        private void ReleaseWaitingPassengers(Func<Passenger, bool> which)
        {
            foreach (var passenger in waiting.Where(which).ToArray())
            {
                waiting.Remove(passenger);
                passengerFactory.ReleasePassenger(passenger);
            }
        }

        private void Update()
        {
            if (!IsServiceReady)
            {
                return;
            }

            if (busStopManager != null)
            {
                busStopManager.OnUpdate();
            }

            if (moving.Count > 0)
            {
                CheckFlowEnd();
                return;
            }

            if (selectedBusStop == null || !IsBusStoppedInSelectedStopWithADoorOpen())
            {
                return;
            }

            if (stopRequests.Count > 0)
            {
                StartUnboarding(stopRequests[0]);
            }
            else if (boardRequests.Any(type => waiting.Any(passenger => passenger.Type == type)))
            {
                StartBoarding(boardRequests.First(type => waiting.Any(passenger => passenger.Type == type)));
            }
        }

        private bool IsBusStoppedInSelectedStopWithADoorOpen()
        {
            var dynamics = vehicleService.MainVehicle.Dynamics;
            var doors = dynamics.GetInteriorComponent<IDoorCollection>();
            return dynamics.VehicleRigidbody.SpeedInKilometersPerHour() < StoppedSpeed
                && doors != null && (doors.IsMainDoorOpen() || doors.IsSecondaryDoorsOpen())
                && BoundsUtils.Contains(selectedBusStop.busStopBounds, selectedBusStop.busStopCollider, dynamics.VehicleSizeQuery.Bounds, dynamics.VehicleTransform.Transform);
        }

        private void StartBoarding(PassengerType type)
        {
            boarding = type;
            var places = vehicleService.MainVehicle.GetComponentInVehicle<PlaceManager>();
            foreach (var passenger in waiting.Where(passenger => passenger.Type == type).ToArray())
            {
                waiting.Remove(passenger);
                moving.Add(passenger);
                var fsm = Walk(passenger);
                fsm.FsmVariables.GetFsmObject(PlaceManagerVariable).Value = places;
                fsm.SendEvent(BoardEvent);
            }

            if (OnBoardingStart != null)
            {
                OnBoardingStart(type);
            }
        }

        private void StartUnboarding(PassengerType type)
        {
            unboarding = type;
            var leaving = onBoard.Where(passenger => passenger.Type == type).ToArray();
            for (int i = 0; i < leaving.Length; i++)
            {
                onBoard.Remove(leaving[i]);
                moving.Add(leaving[i]);
                var fsm = Walk(leaving[i]);
                fsm.FsmVariables.GetFsmVector3(TargetVariable).Value = selectedBusStop.unboardPassengers[i % selectedBusStop.unboardPassengers.Count].position;
                fsm.SendEvent(AlightEvent);
            }

            if (OnUnboardingStart != null)
            {
                OnUnboardingStart(type);
            }

            if (leaving.Length == 0)
            {
                CheckFlowEnd();
            }
        }

        /// <summary>The passenger's FSM, with the passenger and its animation controller, the passenger free to walk.</summary>
        private PlayMakerFSM Walk(Passenger passenger)
        {
            passenger.transform.SetParent(null, true);
            var fsm = passenger.GetComponent<PlayMakerFSM>();
            fsm.FsmVariables.GetFsmObject(PassengerVariable).Value = passenger;
            fsm.FsmVariables.GetFsmObject(AnimatorVariable).Value = passenger.GetComponentInChildren<PassengerAnimationController>();
            return fsm;
        }

        /// <summary>
        /// Once every walking passenger got where it was going: those who boarded ride in their places, those who got off
        /// go back to the pool, and the request is served.
        /// </summary>
        private void CheckFlowEnd()
        {
            string arrived = unboarding.HasValue ? AlightedState : OnBoardState;
            if (moving.Any(passenger => passenger.GetComponent<PlayMakerFSM>().ActiveStateName != arrived))
            {
                return;
            }

            foreach (var passenger in moving)
            {
                if (unboarding.HasValue)
                {
                    passengerFactory.ReleasePassenger(passenger);
                }
                else
                {
                    TransformUtils.AddChildAndResetItsLocalPositionAndRotation(passenger.Place.transform, passenger.transform);
                    onBoard.Add(passenger);
                }
            }

            moving.Clear();
            if (unboarding.HasValue)
            {
                var type = unboarding.Value;
                unboarding = null;
                stopRequests.Remove(type);
                Raise(OnUnboardingCompleted, type);
                Raise(OnNetRequestBusStop, type);
            }
            else
            {
                var type = boarding.Value;
                boarding = null;
                boardRequests.Remove(type);
                // The spots that they left take the passengers of the requests that found none free.
                if (selectedBusStop != null)
                {
                    foreach (var other in boardRequests.Where(other => !waiting.Any(passenger => passenger.Type == other)).ToArray())
                    {
                        PlaceWaitingPassengers(other);
                    }
                }
                Raise(OnBoardingCompleted, type);
                Raise(OnNetUploadRequested, type);
            }
        }

        private static void Raise(Action<PassengerType> handler, PassengerType type)
        {
            if (handler != null)
            {
                handler(type);
            }
        }

        #endregion
    }
}
