using System;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The passengers' requests as the instructor station receives them over the network.
    /// </summary>
    public interface IPIPassengersService
    {
        /// <summary>A passenger of the type asked the bus to stop.</summary>
        event Action<PassengerType> OnNetRequestBusStop;

        /// <summary>Passengers of the type asked to board.</summary>
        event Action<PassengerType> OnNetUploadRequested;

        event Action OnNetReleaseAllPassengersRequests;
    }
}
