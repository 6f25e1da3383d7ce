/*
 * Cargo container with no upper limit that records material unloaded into a zone and mirrors each
 * change. Initialize must run first: it stores the network service, registers the unload-cargo
 * message and lifts the maximum. Each change is sent to the server as a signed delta and raised
 * locally, in tons, for the sand or rock dumper zone.
 */
using TellaDor.Services;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;

public class RemoteUnloadZone : CCargoContainer
{
    [Zenject.Inject] private INetworkMessageService netService;

    
    public delegate void CargoVariationInZone(float addedCargo, UnloadZone Zone); 
    public event CargoVariationInZone OnCargoVariationInZone = (float a, UnloadZone b) => { };
    
    public void Initialize(INetworkMessageService netService)
    {
        this.netService = netService;
        netService.RegisterServerBroadcastOthers<UnloadCargoNetMessage>(NetMessageType.UNLOAD_CARGO);
        maxCargo = float.PositiveInfinity;
    }

    /// <summary>
    /// Divides by 1000, so 2500 becomes 2.5.
    /// </summary>
    private float ToTons(float value)
    {
        return value / 1000f;
    }

    public float AddRemoteCargo(float addCargo, CargoType tCargo)
    {
        SetRemoteCargo(addCargo + _cargo, tCargo);

        return _cargo;
    }

    public void SetRemoteCargo(float newCargo, CargoType tCargo)
    {
        SetCargo(newCargo);
        
       
        // Nothing is sent or raised when the amount is unchanged, and a decrease goes out as a
        // negative delta.
        if (_prevCargo != _cargo)
        { 
            float cargoToTons = ToTons(_cargo - _prevCargo);
                netService.ClientSendMessageToServer(NetMessageType.UNLOAD_CARGO,
                    new UnloadCargoNetMessage((_cargo - _prevCargo), tCargo));
                if (tCargo == CargoType.SAND)
                {
                    OnCargoVariationInZone(cargoToTons, UnloadZone.SandDumper);
                }
                if (tCargo == CargoType.ROCK)
                {
                    OnCargoVariationInZone(cargoToTons, UnloadZone.RockDumper);
                }
        }
    }
}
