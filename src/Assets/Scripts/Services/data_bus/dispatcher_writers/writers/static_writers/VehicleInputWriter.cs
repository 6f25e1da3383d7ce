using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The driver's controls of the vehicle on the bus: pedals and steering as the vehicle takes them.
    /// </summary>
    public class VehicleInputWriter : IBusWriter
    {
        private IDataBusService bus;
        private IVehicleInput vehicleInput;

        public static VehicleInputWriter Create(IDataBusService bus, IVehicleService vehicleService, IInputService input)
        {
            IVehicleInput vehicleInput = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            if (vehicleInput == null)
                return null;
            return new VehicleInputWriter(bus, vehicleInput);
        }

        private VehicleInputWriter(IDataBusService bus, IVehicleInput vehicleInput)
        {
            this.bus = bus;
            this.vehicleInput = vehicleInput;
        }

        public void Write()
        {
            bus.Write(DataBusKey.GasPedal, vehicleInput.Throttle());
            bus.Write(DataBusKey.BrakePedal, vehicleInput.FrontBrake());
            bus.Write(DataBusKey.ClutchPedal, vehicleInput.ClutchPedal());
            bus.Write(DataBusKey.SteerPosition, vehicleInput.Steer());
            bus.Write(DataBusKey.FrontBrake, vehicleInput.FrontBrake());
            bus.Write(DataBusKey.RearBrake, vehicleInput.RearBrake());
        }

        public void Dispose()
        {

        }
    }
}
