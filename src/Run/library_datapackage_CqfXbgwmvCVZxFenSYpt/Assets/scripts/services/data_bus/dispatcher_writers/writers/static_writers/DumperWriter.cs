/*
 * Publishes the dumper's dump position and its floating-dump flag to the data bus on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class DumperWriter : ComponentWriter<IDumper, DumperWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.DumpPosition, component.DumpPosition);
            bus.Write(DataBusKey.FloatingMode, component.FloatingDump);
        }

        public void Dispose()
        {

        }
    }
}
