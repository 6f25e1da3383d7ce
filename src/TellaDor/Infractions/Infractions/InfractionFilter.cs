namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// The infractions that a scenery filters out (SceneryData.InfractionFilter, set on the scenery's asset).
    /// No member of it is read by these sources.
    /// </summary>
    [System.Serializable]
    public class InfractionFilter
    {
    }
}
