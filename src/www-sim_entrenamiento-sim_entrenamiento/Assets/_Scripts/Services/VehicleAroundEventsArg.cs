namespace TellaDor.Services
{
    /// <summary>
    /// Data of the ITrafficService.VehicleBehind event: a traffic vehicle found on the user's lane, how far it is
    /// and on which lane point it is.
    /// </summary>
    public class VehicleAroundEventsArg
    {
        public TrafficVehicleData Vehicle { get; private set; }

        /// <summary>Distance along the lane, in metres, between the user vehicle's point and the traffic vehicle.</summary>
        public float Distance { get; private set; }

        /// <summary>Lane point the traffic vehicle is on.</summary>
        public TSPoints Point { get; private set; }

        /// <summary>True when the vehicle is an emergency vehicle (tagged Tags.Emergency).</summary>
        public bool IsEmergencyCar { get; set; }

        public VehicleAroundEventsArg(TrafficVehicleData vehicle, float distance, TSPoints point, bool isEmergencyCar)
        {
            Vehicle = vehicle;
            Distance = distance;
            Point = point;
            IsEmergencyCar = isEmergencyCar;
        }
    }
}
