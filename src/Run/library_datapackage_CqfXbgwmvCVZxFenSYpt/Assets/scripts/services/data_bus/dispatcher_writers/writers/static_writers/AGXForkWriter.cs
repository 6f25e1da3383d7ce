/*
 * Publishes the lifter's lift, tilt and side-shift values and its loaded mass to the data bus on
 * each Write. CargosMoved is derived as 1 when any mass is loaded and 0 otherwise.
 */
using VehicleDynamics;
namespace TellaDor.Services.Bus
{
    public class AGXForkWriter : ComponentWriter<ILifter, AGXForkWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LiftValue, component.LiftValue);
            bus.Write(DataBusKey.TiltValue, component.TiltValue);
            bus.Write(DataBusKey.SideShiftValue, component.SideLiftValue);
            bus.Write(DataBusKey.MassLoaded, component.MassLoaded);
            bus.Write(DataBusKey.CargosMoved, component.MassLoaded > 0f ? 1f : 0f);
        }

        public void Dispose()
        {
            
        }
    }
}
