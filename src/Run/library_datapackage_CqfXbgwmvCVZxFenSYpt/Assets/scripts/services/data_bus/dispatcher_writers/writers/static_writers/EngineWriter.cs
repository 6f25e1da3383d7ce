/*
 * Publishes engine torque, rpm, power and two running signals on each Write. EngineRunning is just
 * IsWorking, while MotorStatus is also false whenever the engine is stalled.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class EngineWriter : ComponentWriter<IEngine, EngineWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.EngineTorque, component.Torque());
            bus.Write(DataBusKey.RPM, component.Rpm());
            bus.Write(DataBusKey.MotorStatus, component.IsWorking() && !component.IsStalled());
            bus.Write(DataBusKey.EngineRunning, component.IsWorking());
            bus.Write(DataBusKey.EnginePower, component.Power());
        }

        public void Dispose()
        {

        }
    }
}
