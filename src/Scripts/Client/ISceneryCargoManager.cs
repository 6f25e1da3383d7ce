namespace TellaDor.Services
{
    /// <summary>
    /// Sums the cargo unloaded on the unload zones of the scenery.
    /// </summary>
    public interface ISceneryCargoManager
    {
        void SubscribeToCargoOperations(UnloadZoneContainer UZContainer);

        void UnsubscribeToCargoOperations(UnloadZoneContainer UZContainer);
    }
}
