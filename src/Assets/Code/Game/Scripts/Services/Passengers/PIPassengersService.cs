using System;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The instructor station's side of the passengers, which the bus panel (HCOM_PI_Bus) listens to. No network message
    /// of the code carries the simulator's served or withdrawn requests, so nothing raises these; the panel's requests
    /// reach the simulator as PI events.
    /// </summary>
    public class PIPassengersService : IPIPassengersService
    {
        public event Action<PassengerType> OnNetRequestBusStop;

        public event Action<PassengerType> OnNetUploadRequested;

        public event Action OnNetReleaseAllPassengersRequests;
    }
}
