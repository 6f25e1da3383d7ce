/*
 * Writes the hydraulic rpm control's idling flag to the IdleMode bus key on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class HydraulicRPMControlWriter : ComponentWriter<IHydraulicRPMControl, HydraulicRPMControlWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IdleMode, component.IsIdling);
        }

        public void Dispose()
        {

        }
    }
}
