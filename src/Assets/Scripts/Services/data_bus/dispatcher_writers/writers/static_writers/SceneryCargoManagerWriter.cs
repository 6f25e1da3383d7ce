namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The cargo accounting of the scenery (mining scenes) on the bus: what is in the vehicle and what has been
    /// unloaded on the ground, in the dumpers and in the crusher.
    /// </summary>
    public class SceneryCargoManagerWriter : IBusWriter
    {
        private IDataBusService bus;
        private ISceneryCargoManager cargoManager;

        public static SceneryCargoManagerWriter Create(IDataBusService bus, IDeformableMeshesOperationsService miningOperationService)
        {
            ISceneryCargoManager cargoManager = miningOperationService == null ? null : miningOperationService.GetCargoManager();
            if (ObjectUtil.IsNull(cargoManager))
                return null;
            return new SceneryCargoManagerWriter(bus, cargoManager);
        }

        private SceneryCargoManagerWriter(IDataBusService bus, ISceneryCargoManager cargoManager)
        {
            this.bus = bus;
            this.cargoManager = cargoManager;
        }

        public void Write()
        {
            bus.Write(DataBusKey.CargoInVehicle, cargoManager.CargoInVehicle);
            bus.Write(DataBusKey.SandUnloadedOnDumper, cargoManager.SandUnloadedOnDumper);
            bus.Write(DataBusKey.RocksUnloadedOnDumper, cargoManager.RocksUnloadedOnDumper);
            bus.Write(DataBusKey.SandUnloadedOnGround, cargoManager.SandUnloadedOnGround);
            bus.Write(DataBusKey.RocksUnloadedOnGround, cargoManager.RocksUnloadedOnGround);
            bus.Write(DataBusKey.MaterialUnloadedOnCrusher, cargoManager.MaterialUnloadedOnCrusher);
        }

        public void Dispose()
        {

        }
    }
}
