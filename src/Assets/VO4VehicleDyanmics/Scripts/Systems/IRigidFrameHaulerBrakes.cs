namespace VehicleDynamics
{
    public interface IRigidFrameHaulerBrakes
    {
        bool LoadDumpBrake { get; set; }

        bool ParkingBrake { get; set; }

        float RetarderPedal { get; set; }

        float ServiceBrake { get; set; }
    }
}
