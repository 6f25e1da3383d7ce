using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class RigidFrameHaulerBrakesWriter : ComponentWriter<IRigidFrameHaulerBrakes, RigidFrameHaulerBrakesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LoadDumpBrake, component.LoadDumpBrake);
            bus.Write(DataBusKey.ParkingBrake, component.ParkingBrake);
            bus.Write(DataBusKey.RetarderPedal, component.RetarderPedal);
        }

        public void Dispose()
        {

        }
    }
}
