namespace VehicleDynamics
{
    public interface IInclinometer
    {
        float MaxPitching { get; }

        float MaxRolling { get; }

        float Pitching { get; }

        float Rolling { get; }
    }
}
