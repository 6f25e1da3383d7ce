using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class WheelLoaderWriter : ComponentWriter<IWheelLoader, WheelLoaderWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.WheelLoaderBoom, SignedAngle(component.BoomLocalRotation.eulerAngles.x));
            bus.Write(DataBusKey.WheelLoaderBucket, SignedAngle(component.BucketLocalRotation.eulerAngles.x));
        }

        private static float SignedAngle(float angle)
        {
            return angle > 180f ? angle - 360f : angle;
        }

        public void Dispose()
        {

        }
    }
}
