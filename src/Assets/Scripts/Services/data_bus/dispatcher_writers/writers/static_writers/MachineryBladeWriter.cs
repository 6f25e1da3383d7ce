/*
 * Publishes the blade's boom and bucket positions to the data bus on each Write, for vehicles that
 * have an IMachineryBlade component.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class MachineryBladeWriter : ComponentWriter<IMachineryBlade, MachineryBladeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BladeBoom, component.BoomPosition);
            bus.Write(DataBusKey.BladeBucket, component.BucketPosition);
        }

        public void Dispose()
        {

        }
    }
}
