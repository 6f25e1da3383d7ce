/*
 * Writes whether the kickstand is mounted to the KickStand bus key on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class KickstandWriter : ComponentWriter<IKickstand, KickstandWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.KickStand, component.IsMounted);
        }

        public void Dispose()
        {

        }
    }
}
