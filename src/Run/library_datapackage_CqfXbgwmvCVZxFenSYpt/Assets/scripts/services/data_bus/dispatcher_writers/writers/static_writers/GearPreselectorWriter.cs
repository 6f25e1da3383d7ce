/*
 * Publishes whether a gear is preselected, and which gear it is (under the GearInSecuencial key),
 * on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class GearPreselectorWriter : ComponentWriter<IGearPreselector, GearPreselectorWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IsPreselectedGear, component.HasPreselectedGear);
            bus.Write(DataBusKey.GearInSecuencial, component.PreselectedGear);
        }

        public void Dispose()
        {

        }
    }
}
