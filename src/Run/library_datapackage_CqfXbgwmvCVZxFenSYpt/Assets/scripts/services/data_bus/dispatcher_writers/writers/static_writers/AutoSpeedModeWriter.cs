/*
 * Mirrors the auto speed mode switch, and whether a set speed is active, onto the data bus on
 * every Write call.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class AutoSpeedModeWriter : ComponentWriter<IAutoSpeedMode, AutoSpeedModeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.AutoSpeedMode, component.AutoSpeedModeSwitch);
            bus.Write(DataBusKey.IsSpeedSetActive, component.IsSpeedSetActive);
        }

        public void Dispose()
        {

        }
    }
}
