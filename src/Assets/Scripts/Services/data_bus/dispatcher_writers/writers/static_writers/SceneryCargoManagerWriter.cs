namespace TellaDor.Services.Bus
{
    /// <summary>
    /// Writes the scenery's cargo accounting to the bus each frame: the material unloaded on the ground, on the dumpers
    /// and in the crusher (tons), as the scenery's cargo manager of the deformable terrains or meshes service sums it.
    /// None when the exercise has no such service.
    /// </summary>
    public class SceneryCargoManagerWriter : IBusWriter
    {
        private readonly IDataBusService bus;
        private readonly IDeformableMeshesOperationsService service;

        public static SceneryCargoManagerWriter Create(IDataBusService bus, IDeformableMeshesOperationsService service)
        {
            if (null != service)
                return new SceneryCargoManagerWriter(bus, service);
            return null;
        }

        private SceneryCargoManagerWriter(IDataBusService bus, IDeformableMeshesOperationsService service)
        {
            this.bus = bus;
            this.service = service;
        }

        public void Write()
        {
            var cargoManager = service.GetCargoManager() as SceneryCargoManager;
            if (cargoManager == null)
                return;

            bus.Write(DataBusKey.SandUnloadedOnGround, cargoManager.SandUnloadedOnGround);
            bus.Write(DataBusKey.RocksUnloadedOnGround, cargoManager.RocksUnloadedOnGround);
            bus.Write(DataBusKey.SandUnloadedOnDumper, cargoManager.SandUnloadedOnDumper);
            bus.Write(DataBusKey.RocksUnloadedOnDumper, cargoManager.RocksUnloadedOnDumper);
            bus.Write(DataBusKey.MaterialUnloadedOnCrusher, cargoManager.MaterialUnloadedOnCrusher);
            bus.Write(DataBusKey.CargoInVehicle, cargoManager.CargoInVehicle);
        }

        public void Dispose()
        {
        }
    }
}
