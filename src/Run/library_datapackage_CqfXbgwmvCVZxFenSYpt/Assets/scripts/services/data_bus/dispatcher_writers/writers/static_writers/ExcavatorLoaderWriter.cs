/*
 * Publishes the loader's bucket pedals and arm positions on each Write. The keys are remapped: the
 * rear bucket feeds ExcavatorBucket, the front bucket feeds BucketOpening, and the arm feeds
 * Stick. These keys are shared with ExcavatorWriter.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class ExcavatorLoaderWriter : ComponentWriter<IExcavatorLoader, ExcavatorLoaderWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.OpenBucketPedal, component.GetOpenBucketPedal());
            bus.Write(DataBusKey.CloseBucketPedal, component.GetCloseBucketPedal());
            bus.Write(DataBusKey.ExcavatorBoom, component.BoomPosition);
            bus.Write(DataBusKey.ExcavatorBucket, component.RearBucketPosition);
            bus.Write(DataBusKey.BucketOpening, component.FrontBucketPosition);
            bus.Write(DataBusKey.Swing, component.SwingPosition);
            bus.Write(DataBusKey.Stick, component.ArmPosition);
        }

        public void Dispose()
        {

        }
    }
}
