/*
 * Writes the component's total lifter displacement and total wheel Euler value to the bus under
 * their keys on every Write call; Dispose does nothing.
 */
using TellaDor.Services.Bus;

namespace VehicleDynamics.ComponentBasedModel
{
    public class LiftAGXSensorWriter : ComponentWriter<ILiftAGXSensorController, LiftAGXSensorWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LiftDisplacement, component.LifterTotalDisplacement());
            bus.Write(DataBusKey.WheelEulerAngle, component.WheelTotalEuler());
        }

        public void Dispose()
        {
        }
    }
}
