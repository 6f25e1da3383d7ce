/*
 * Publishes whether the hand brake is engaged, and its normalized torque as a raw value, to the
 * data bus on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class ExtendedBrakesWriter : ComponentWriter<IExtendedBrakes, ExtendedBrakesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.HandBrake, component.HandBrakeEngaged);
            bus.Write(DataBusKey.HandBrakeRaw, component.NormalizedHandBrakeTorque);
        }

        public void Dispose()
        {

        }
    }
}
