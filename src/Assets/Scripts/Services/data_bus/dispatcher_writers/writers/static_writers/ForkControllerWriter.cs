/*
 * Mirrors the fork's four motion flags (side shift, forward shift, lift and tilt in progress) onto
 * the data bus on each Write. The writer is created through ComponentWriter.Create.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class ForkControllerWriter : ComponentWriter<IFork, ForkControllerWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.SideShift, component.IsSideShifting);
            bus.Write(DataBusKey.ForwardShift, component.IsForwardShifting);
            bus.Write(DataBusKey.Lift, component.IsLifting);
            bus.Write(DataBusKey.Tilt, component.IsTitling);
        }

        public void Dispose()
        {

        }
    }
}
