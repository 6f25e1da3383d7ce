namespace VehicleFactory
{
    /// <summary>
    /// Catalogue of the traffic vehicle types the traffic vehicle factory can build.
    /// </summary>
    public class TrafficVehicleInfo
    {
        public enum Id
        {
            Car,
            Van,
            Truck,
            Bus,
            Motorbike,
            Ambulance,
            Pedestrian,
            Train,
            Dumper
        }
    }
}
