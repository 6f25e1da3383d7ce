namespace TellaDor.Services
{
    /// <summary>
    /// Kinds of item the Training Manager editor places in the scenery.
    /// </summary>
    public enum TMItemType
    {
        SpawnPoint,
        Trigger,
        Asset,
        Entity
    }
}
