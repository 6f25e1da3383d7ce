namespace VehicleDynamics
{
    public interface IBackhoeLoader
    {
        BackhoeLoader.SeatPositionType SeatPosition { get; }

        void SetSeatPosition(BackhoeLoader.SeatPositionType position);
    }
}
