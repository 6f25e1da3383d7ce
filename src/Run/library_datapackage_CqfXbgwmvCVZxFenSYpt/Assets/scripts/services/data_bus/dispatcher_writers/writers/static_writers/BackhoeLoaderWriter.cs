/*
 * Publishes the backhoe loader's seat position to the data bus under the BackhoeMode key on each
 * Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BackhoeLoaderWriter : ComponentWriter<IBackhoeLoader, BackhoeLoaderWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BackhoeMode, component.SeatPosition);
        }

        public void Dispose()
        {

        }
    }
}
