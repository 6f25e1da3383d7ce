namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Kind of an infraction: a real traffic infraction, a bad driving practice (praxis)
    /// or a biometrics event. The numeric value travels in the network infraction messages.
    /// </summary>
    public enum Category
    {
        Infraction = 0,
        Praxis = 1,
        BIOMETRICS = 2
    }
}
