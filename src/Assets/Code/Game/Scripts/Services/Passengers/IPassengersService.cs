using System;
using TellaDor.Services.Passengers;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service of the bus exercises: passengers waiting at the bus stops ask to board, passengers on
    /// board ask to stop; the service selects the next bus stop and runs the boarding and unboarding flows.
    /// </summary>
    public interface IPassengersService : ISceneService
    {
        /// <summary>Passengers of the type wait at the next bus stop to board.</summary>
        event Action<PassengerType> OnBoardPassengersRequest;

        /// <summary>A passenger of the type on board asks to stop.</summary>
        event Action<PassengerType> OnUnboardPassengersRequest;

        /// <summary>The stop request of the type was withdrawn.</summary>
        event Action<PassengerType> OnReleaseUnboardPassengersRequest;

        /// <summary>Every boarding and stop request was withdrawn.</summary>
        event Action OnReleaseAllPassengersRequests;

        event Action<PassengerType> OnBoardingStart;

        event Action<PassengerType> OnBoardingCompleted;

        event Action<PassengerType> OnUnboardingStart;

        event Action<PassengerType> OnUnboardingCompleted;

        /// <summary>True while some boarding or stop request is pending.</summary>
        bool AnyRequest();

        /// <summary>The bus stop chosen for the pending requests; null when none.</summary>
        BusStopPassengersDescriptor GetSelectedBusStop();
    }
}
