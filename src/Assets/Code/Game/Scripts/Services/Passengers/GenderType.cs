namespace TellaDor.Services.Passengers
{
    /// <summary>Gender of a passenger body; pieces go only on bodies of their gender.</summary>
    public enum GenderType
    {
        Male,
        Female
    }
}
