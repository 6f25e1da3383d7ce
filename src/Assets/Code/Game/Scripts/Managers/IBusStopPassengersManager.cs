namespace TellaDor.Services.Passengers
{
    /// <summary>The passengers waiting at the bus stops: their boarding requests and the stop they board at.</summary>
    public interface IBusStopPassengersManager
    {
        /// <summary>Takes the scenery's bus stops.</summary>
        void Init(BusStopPassengersDescriptor[] busStops);

        /// <summary>True while passengers of some type wait to board.</summary>
        bool AnyRequest();

        /// <summary>Passengers of the type will wait to board at the selected stop.</summary>
        void RequestStop(PassengerType type);

        bool IsStopRequested(PassengerType type);

        void ClearRequest(PassengerType type);

        /// <summary>The waiting passengers go to this stop.</summary>
        void SelectBusStop(BusStopPassengersDescriptor busStop);

        /// <summary>The selected stop was left behind; no stop is selected.</summary>
        void ForgetBusStop();

        /// <summary>The bus is near the stop.</summary>
        void Near(BusStopPassengersDescriptor busStop);
    }
}
