namespace Perception.Stimulus
{
    /// <summary>A traffic car near the vehicle: its kind and its distance in metres.</summary>
    public class TrafficVehicleStimulus : StimulusBase
    {
        public TSLaneInfo.VehicleType VehicleType { get; set; }

        public float Distance { get; set; }

        public bool IsEmergency { get; set; }

        public TrafficVehicleStimulus(object source, TSLaneInfo.VehicleType vehicleType, float distance, bool isEmergency = false, float memoryTime = DefaultMemoryTime)
            : base(Type.Traffic_Vehicle, source, memoryTime)
        {
            VehicleType = vehicleType;
            Distance = distance;
            IsEmergency = isEmergency;
        }

        public override void Refresh(StimulusBase stimulus)
        {
            base.Refresh(stimulus);
            TrafficVehicleStimulus vehicle = stimulus as TrafficVehicleStimulus;
            if (vehicle == null)
                return;
            Distance = vehicle.Distance;
            IsEmergency = vehicle.IsEmergency;
        }
    }
}
