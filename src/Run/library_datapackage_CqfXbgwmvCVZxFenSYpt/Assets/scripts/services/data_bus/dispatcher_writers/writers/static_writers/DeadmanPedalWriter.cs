/*
 * Converts the dead-man flag to a number for the bus on each Write: 1 when IsDead, otherwise 0.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class DeadmanPedalWriter : ComponentWriter<IDeadMan, DeadmanPedalWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.DeadmanPedal, component.IsDead ? 1f : 0f);
        }

        public void Dispose()
        {

        }
    }
}
