namespace TellaDor.Services
{
    /// <summary>
    /// Sums the cargo unloaded on the unload zones of the scenery.
    /// </summary>
    public interface ISceneryCargoManager
    {
        void SubscribeToCargoOperations(UnloadZoneContainer UZContainer);

        void UnsubscribeToCargoOperations(UnloadZoneContainer UZContainer);

        float CargoInVehicle { get; }

        float SandUnloadedOnDumper { get; }

        float RocksUnloadedOnDumper { get; }

        float SandUnloadedOnGround { get; }

        float RocksUnloadedOnGround { get; }

        float MaterialUnloadedOnCrusher { get; }
    }
}
