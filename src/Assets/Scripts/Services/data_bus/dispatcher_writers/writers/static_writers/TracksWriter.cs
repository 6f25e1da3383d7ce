using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class TracksWriter : ComponentWriter<ITracks, TracksWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LeftTrackPedal, component.LeftTrack);
            bus.Write(DataBusKey.RightTrackPedal, component.RightTrack);
        }

        public void Dispose()
        {

        }
    }
}
