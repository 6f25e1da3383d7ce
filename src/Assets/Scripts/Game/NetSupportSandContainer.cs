using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using Zenject;


/// <summary>
/// Lets the server receive the same data the clients do
/// </summary>
public class NetSupportSandContainer : SandContainer
{

    [Inject]
    INetworkMessageService netService;
    private NetworkMessageID receiveCargoId;

    public void Initialize(INetworkMessageService netService)
    {
        this.netService = netService;
        receiveCargoId = netService.RegisterClientMessageHandler<UnloadCargoNetMessage>(
            NetMessageType.UNLOAD_CARGO,
            ReceiveCargo);
    }

    void ReceiveCargo(BaseNetMessage netmsg)
    {
        UnloadCargoNetMessage msg = netmsg as UnloadCargoNetMessage;
            AddCargoIfSand(msg.addedCargo, msg.cargoType);
    }

    void AddCargoIfSand(float _addedCargo, CargoType _cargoType)
    {
        if (_cargoType == CargoType.SAND)
        {
            AddCargo(_addedCargo);
        }
    }

    void Dispose()
    {
        netService.UnRegisterClientMessageHandler(receiveCargoId);
    }

    protected override void OnDestroy()
    {
        if (netService != null)
        {
            Dispose();
        }
        base.OnDestroy();
    }
}
