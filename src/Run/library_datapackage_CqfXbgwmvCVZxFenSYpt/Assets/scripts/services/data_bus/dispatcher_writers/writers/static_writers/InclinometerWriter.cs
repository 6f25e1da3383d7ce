/*
 * Publishes the current roll and pitch, together with the maximum roll and pitch held by the
 * inclinometer, on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class InclinometerWriter : ComponentWriter<IInclinometer, InclinometerWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.Rolling, component.Rolling);
            bus.Write(DataBusKey.Pitching, component.Pitching);
            bus.Write(DataBusKey.MaxRolling, component.MaxRolling);
            bus.Write(DataBusKey.MaxPitching, component.MaxPitching);
        }

        public void Dispose()
        {

        }
    }
}
