using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class SpeedControlDeviceWriter : ComponentWriter<ISpeedControlDevice, SpeedControlDeviceWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.TargetSpeedInKmH, component.TargetSpeedInKmH);
            bus.Write(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, component.IsTriyingMoveFasterThanSpeedLimit);
        }

        public void Dispose()
        {

        }
    }
}
