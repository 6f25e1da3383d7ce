/*
 * Writes the ignition controller's Status to the IgnitionKey bus key on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class IgnitionWriter : ComponentWriter<IIgnitionController, IgnitionWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IgnitionKey, component.Status);
        }

        public void Dispose()
        {

        }
    }
}
