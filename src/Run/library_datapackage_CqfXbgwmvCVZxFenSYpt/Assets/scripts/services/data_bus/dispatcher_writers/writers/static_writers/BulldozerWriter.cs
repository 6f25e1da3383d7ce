/*
 * Publishes the bulldozer's contra-rotation flag and its idle-control and decelerator control
 * inputs to the data bus on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BulldozerWriter : ComponentWriter<IBulldozer, BulldozerWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IsContraRotating, component.IsContraRotating);
            bus.Write(DataBusKey.IdleControl, component.IdleControlInput);
            bus.Write(DataBusKey.Decelerator, component.DeceleratorControlInput);
        }

        public void Dispose()
        {

        }
    }
}
