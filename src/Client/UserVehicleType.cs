namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Weight class of a user vehicle: it sets how much of it may go off the road before an offroad infraction.
    /// </summary>
    public enum UserVehicleType
    {
        Light,
        Medium,
        Heavy
    }
}
