namespace TellaDor.Services
{
    /// <summary>
    /// Snapshot of a traffic vehicle found around the user vehicle: its kind, speed and size.
    /// </summary>
    public class TrafficVehicleData
    {
        public TSLaneInfo.VehicleType VehicleType { get; private set; }

        /// <summary>Current speed of the traffic vehicle (TSTrafficAI.CarSpeed).</summary>
        public float Speed { get; private set; }

        public float Depth { get; private set; }

        public float Height { get; private set; }

        public TrafficVehicleData(TSLaneInfo.VehicleType vehicleType, float speed, float depth, float height)
        {
            VehicleType = vehicleType;
            Speed = speed;
            Depth = depth;
            Height = height;
        }
    }
}
