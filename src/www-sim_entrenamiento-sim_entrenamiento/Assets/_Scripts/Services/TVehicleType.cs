namespace TellaDor.Services
{
    /// <summary>
    /// Kind of traffic vehicle the traffic service spawns on request (OnVehicledSpawned).
    /// </summary>
    public enum TVehicleType
    {
        car,
        emergency
    }
}
