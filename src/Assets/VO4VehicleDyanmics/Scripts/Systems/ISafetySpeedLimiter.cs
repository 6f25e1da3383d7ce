namespace VehicleDynamics
{
    public interface ISafetySpeedLimiter
    {
        bool IsSpeedControlEnabled { get; set; }
    }
}
