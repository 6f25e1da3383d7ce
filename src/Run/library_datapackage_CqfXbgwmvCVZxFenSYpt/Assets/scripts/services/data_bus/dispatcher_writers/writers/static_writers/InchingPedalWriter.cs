/*
 * Publishes the inching pedal value to the InchingPedal bus key on every Write call.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class InchingPedalWriter : ComponentWriter<IInchingPedal, InchingPedalWriter>, IBusWriter
    {
        public void Write()
        {        
            bus.Write(DataBusKey.InchingPedal, component.InchingPedalValue);
        }

        public void Dispose()
        {

        }
    }
}
