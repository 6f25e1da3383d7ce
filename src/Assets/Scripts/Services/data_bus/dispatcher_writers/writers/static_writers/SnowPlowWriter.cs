using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class SnowPlowWriter : ComponentWriter<ISnowPlow, SnowPlowWriter>, IBusWriter
    {
        public void Write()
        {
            float snowRemoved = component.LeftBlade.SnowRemovedAccumulated + component.RightBlade.SnowRemovedAccumulated;
            bus.Write(DataBusKey.SnowVolume, component.LeftBlade.RemovingRate + component.RightBlade.RemovingRate);
            bus.Write(DataBusKey.SnowVolumeAccumulated, snowRemoved);
            bus.Write(DataBusKey.LeftShovelAngle, component.LeftBlade.Turn);
            bus.Write(DataBusKey.RightShovelAngle, component.RightBlade.Turn);
            bus.Write(DataBusKey.ShovelHeight, component.Lift);
            bus.Write(DataBusKey.FloatingMode, component.IsInFloatingMode);
            if (component.SaltSpreader != null)
            {
                bus.Write(DataBusKey.AmountOfSalt, component.SaltSpreader.Input);
                bus.Write(DataBusKey.SaltSpread, component.SaltSpreader.IsOn);
            }
        }

        public void Dispose()
        {

        }
    }
}
