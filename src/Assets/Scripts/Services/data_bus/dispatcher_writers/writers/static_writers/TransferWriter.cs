using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class TransferWriter : ComponentWriter<ITransfer, TransferWriter>, IBusWriter
    {
        public void Write()
        {
            TransferState position = component.TransferPosition;
            bus.Write(DataBusKey.Transfer, position);
            bus.Write(DataBusKey.TwoH, position == TransferState.TwoH);
            bus.Write(DataBusKey.FourH, position == TransferState.FourH);
            bus.Write(DataBusKey.FourL, position == TransferState.FourL);
        }

        public void Dispose()
        {

        }
    }
}
