using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class WindWriter : ComponentWriter<IDragForce, WindWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.WindIntensity, component.WindIntensity);
        }

        public void Dispose()
        {

        }
    }
}
