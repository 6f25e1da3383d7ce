using System;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// Picks the bus stop where the pending boarding or stop requests will be served (the next stop the bus
    /// perceives) and tells when the bus is near it.
    /// </summary>
    public interface IBusStopManager
    {
        event Action<BusStopPassengersDescriptor> OnBusStopSelected;
        event Action<BusStopPassengersDescriptor> OnBusStopNearby;

        /// <summary>The selected bus stop; null when none.</summary>
        BusStopPassengersDescriptor GetNextBusStop();

        /// <summary>Passengers of the type will wait to board at the next stop.</summary>
        void BoardPassengersRequest(PassengerType passengerType);

        bool IsUploadRequested(PassengerType type);

        /// <summary>Withdraws every boarding request.</summary>
        void ReleaseAllRequests();
    }
}
