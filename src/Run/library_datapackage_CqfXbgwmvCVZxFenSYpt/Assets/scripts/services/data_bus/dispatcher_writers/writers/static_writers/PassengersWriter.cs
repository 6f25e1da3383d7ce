/*
 * Turns passenger stop requests into two bus flags, one for common and one for handicapped
 * passengers. The writer is event driven: the constructor subscribes to four passenger-service
 * events. The handlers write true on a request and false on a release, a completed unboarding or a
 * release-all. Dispose removes the same subscriptions.
 */
using TellaDor.Services.Passengers;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class PassengersWriter : IBusWriter
    {
        private IDataBusService bus;
        private IPassengersService passengersService;

        /// <summary>
        /// Returns null when there is no passenger service, so no writer exists in that case.
        /// </summary>
        public static PassengersWriter Create(IDataBusService bus, IPassengersService pasService)
        {
            if (null != pasService)
                return new PassengersWriter(bus, pasService);
            return null;
        }

        private PassengersWriter(IDataBusService bus, IPassengersService pasService)
        {
            this.bus = bus;
            this.passengersService = pasService;
            passengersService.OnUnboardPassengersRequest += OnStopRequest;
            passengersService.OnReleaseUnboardPassengersRequest += OnReleaseStopRequest;
            // A completed unboarding clears the flag through the same handler as an explicit
            // release.
            passengersService.OnUnboardingCompleted += OnReleaseStopRequest;
            passengersService.OnReleaseAllPassengersRequests += OnReleaseAllPassengersRequests;
        }

        void OnReleaseStopRequest(PassengerType passengerType)
        {
            // Passenger types other than these two match neither branch, so nothing is written for
            // them.
            if (passengerType.Equals(PassengerType.Common))
                WriteStatus(DataBusKey.StopRequestedByCommon, false);
            if (passengerType.Equals(PassengerType.Handicapped))
                WriteStatus(DataBusKey.StopRequestedByHandicapped, false);
        }

        void OnStopRequest(PassengerType passengerType)
        {
            if (passengerType.Equals(PassengerType.Common))
                WriteStatus(DataBusKey.StopRequestedByCommon, true);
            if (passengerType.Equals(PassengerType.Handicapped))
                WriteStatus(DataBusKey.StopRequestedByHandicapped, true);
        }

        /// <summary>
        /// Clears both flags in one call.
        /// </summary>
        void OnReleaseAllPassengersRequests()
        {
            OnReleaseStopRequest(PassengerType.Common);
            OnReleaseStopRequest(PassengerType.Handicapped);
        }

        private void WriteStatus(DataBusKey dataBusKey, bool status)
        {
            bus.Write(dataBusKey, status);
        }
        /// <summary>
        /// Left empty because the flags are written only when events fire, not on each cycle.
        /// </summary>
        public void Write()
        {
            
        }

        public void Dispose()
        {
            passengersService.OnUnboardPassengersRequest -= OnStopRequest;
            passengersService.OnReleaseUnboardPassengersRequest -= OnReleaseStopRequest;
            passengersService.OnUnboardingCompleted -= OnReleaseStopRequest;
            passengersService.OnReleaseAllPassengersRequests -= OnReleaseAllPassengersRequests;
        }
    }
}
