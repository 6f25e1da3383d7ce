/*
 * Copies the vehicle's driving-aid flags (differential lock, ABS, ASR, ESP, and whether ASR or ESP
 * is currently engaged) onto the data bus on each Write call. The component comes from
 * ComponentWriter.Create.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class AidsWriter : ComponentWriter<IAids, AidsWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.DifferentialLock, component.IsDifferentialLockActive);
            bus.Write(DataBusKey.Abs, component.IsAbsActive);
            bus.Write(DataBusKey.Asr, component.IsAsrActive);
            bus.Write(DataBusKey.Esp, component.IsEspActive);
            bus.Write(DataBusKey.AsrEngaged, component.IsAsrEngaged);
            bus.Write(DataBusKey.EspEngaged, component.IsEspEngaged);
        }

        public void Dispose()
        {
        }
    }
}
