namespace VehicleDynamics
{
    /// <summary>
    /// When the vehicle physics may put a stopped vehicle to sleep; same order as VehiclePhysics.VehicleBase.VehicleSleepCriteria.
    /// </summary>
    public enum SleepCriteria
    {
        Strict,
        Relaxed,
        Disabled
    }
}
