/*
 * Publishes boom, bucket, stick, swing and side-shift positions on each Write. The side shift goes
 * to BHLSideshift, and the first four keys are the same ones ExcavatorLoaderWriter uses.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class ExcavatorWriter : ComponentWriter<IExcavator, ExcavatorWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.ExcavatorBoom, component.BoomPosition);
            bus.Write(DataBusKey.ExcavatorBucket, component.BucketPosition);
            bus.Write(DataBusKey.Stick, component.StickPosition);
            bus.Write(DataBusKey.Swing, component.SwingPosition);
            bus.Write(DataBusKey.BHLSideshift, component.SideshiftPosition);
        }

        public void Dispose()
        {

        }
    }
}
