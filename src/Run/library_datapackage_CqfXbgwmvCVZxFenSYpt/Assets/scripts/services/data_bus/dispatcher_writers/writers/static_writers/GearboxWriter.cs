/*
 * Publishes the gearbox type flags (automatic and manual), whether it is shifting, the current
 * gear and the automatic mode value to the data bus on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class GearboxWriter : ComponentWriter<IGearbox, GearboxWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IsAutomatic, component.IsAutomatic());
            bus.Write(DataBusKey.IsManual, component.IsManual());
            bus.Write(DataBusKey.IsGearboxShifting, component.IsShifting());
            bus.Write(DataBusKey.Gear, component.Gear());
            bus.Write(DataBusKey.AutomaticGear, component.GetAutomaticMode());
        }

        public void Dispose()
        {

        }
    }
}
