/*
 * Publishes the cargo's fill level and average load percent, both computed by the component, to
 * the data bus on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class CargoWriter : ComponentWriter<ICargo, CargoWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.CargoFillRate, component.FillLevel());
            bus.Write(DataBusKey.AverageLoadPercent, component.AverageLoadPercent());
        }

        public void Dispose()
        {

        }
    }
}
