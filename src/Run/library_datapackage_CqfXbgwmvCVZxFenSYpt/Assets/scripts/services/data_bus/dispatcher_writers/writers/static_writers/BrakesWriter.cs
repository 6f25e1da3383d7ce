/*
 * Writes the brakes' IsBlocked flag to the StopBrake bus key on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BrakesWriter : ComponentWriter<IBrakes, BrakesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.StopBrake, component.IsBlocked);
        }

        public void Dispose()
        {

        }
    }
}
