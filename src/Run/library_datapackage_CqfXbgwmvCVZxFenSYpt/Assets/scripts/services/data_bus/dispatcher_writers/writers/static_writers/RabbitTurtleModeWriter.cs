using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class RabbitTurtleModeWriter : ComponentWriter<IRabbitTurtleController, RabbitTurtleModeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.RabbitMode, component.IsRabbit);
            bus.Write(DataBusKey.TurtleMode, component.IsTurtle);
        }

        public void Dispose()
        {

        }
    }
}
