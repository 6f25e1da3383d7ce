using System;
using TellaDor.Services.Network.Messages;
using Zenject;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The instructor station's side of the passengers, which the bus panel (HCOM_PI_Bus) listens to: the simulator's
    /// PassengersService tells each request served or withdrawn (PASSENGERS_BUS_STOP, PASSENGERS_UPLOAD) and the release
    /// of them all (PASSENGERS_RELEASE_ALL); the panel's requests reach the simulator as PI events.
    /// </summary>
    public class PIPassengersService : IPIPassengersService
    {
        public event Action<PassengerType> OnNetRequestBusStop;

        public event Action<PassengerType> OnNetUploadRequested;

        public event Action OnNetReleaseAllPassengersRequests;

        [Inject]
        private void Listen(INetworkMessageService netService)
        {
            netService.RegisterClientMessageHandler<PassengerRequestNetMessage>(NetMessageType.PASSENGERS_BUS_STOP, message => OnNetRequestBusStop?.Invoke(((PassengerRequestNetMessage)message).passengerType));
            netService.RegisterClientMessageHandler<PassengerRequestNetMessage>(NetMessageType.PASSENGERS_UPLOAD, message => OnNetUploadRequested?.Invoke(((PassengerRequestNetMessage)message).passengerType));
            netService.RegisterClientMessageHandler<EmptyNetMessage>(NetMessageType.PASSENGERS_RELEASE_ALL, message => OnNetReleaseAllPassengersRequests?.Invoke());
        }
    }
}
