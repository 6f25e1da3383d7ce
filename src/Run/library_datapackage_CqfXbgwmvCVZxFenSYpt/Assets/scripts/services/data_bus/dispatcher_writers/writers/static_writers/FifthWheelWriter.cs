/*
 * Writes whether the fifth wheel is coupled to the FifthWheel bus key on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class FifthWheelWriter : ComponentWriter<IFifthWheel, FifthWheelWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.FifthWheel, component.IsCoupled);
        }

        public void Dispose()
        {

        }
    }
}
