/*
 * Reduces the rabbit/turtle control to a single bus signal: TurtleMode is true only when the
 * current mode is Turtle.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class RabbitTurtleModeWriterOneSignal : ComponentWriter<IRabbitTurtleControl, RabbitTurtleModeWriterOneSignal>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.TurtleMode, component.CurrentMode == RabbitTurtleControl.Mode.Turtle);
        }

        public void Dispose()
        {

        }
    }
}
