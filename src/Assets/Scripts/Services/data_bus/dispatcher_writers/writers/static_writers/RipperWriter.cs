using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class RipperWriter : ComponentWriter<IRipper, RipperWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.RipperLift, component.LiftPosition);
            bus.Write(DataBusKey.RipperTilt, component.TiltPosition);
        }

        public void Dispose()
        {

        }
    }
}
