using System.Linq;
using Rewired;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using Zenject;

/// <summary>
/// The instructor station's (PI) input proxy: an action pressed on the PI's own devices, of those that the
/// simulators' "Net" controller presses, is sent to them as a PI event (as HCOM_PI_Value does for a click).
/// </summary>
public class PIEventInputProxy : BasicPIInputProxy
{
    [Inject]
    private INetworkService netService;

    [Inject]
    private INetworkMessageService netMessageService;

    [Inject(Id = "InputPlayerName")]
    private string inputPlayerName;

    private int[] actionIds;

    protected override void Init()
    {
        var controllers = ReInput.players.GetPlayer(inputPlayerName).controllers;
        var net = controllers.GetControllerWithTag<CustomController>("Net");
        actionIds = net == null ? new int[0] : controllers.maps.GetAllMaps(ControllerType.Custom).Where(map => map.controllerId == net.id)
            .SelectMany(map => map.ButtonMaps).Select(aem => aem.actionId).Distinct().ToArray();
    }

    protected override bool IsReady()
    {
        return netService.IsConnected();
    }

    protected override void Tick()
    {
        foreach (var actionId in actionIds)
        {
            CheckInputAndDo(actionId, () => netMessageService.ClientSendMessageToServer((NetMessageType)EhiNetworkMessages.PI_ACTIVATION, new PIEventNetMessage(actionId)));
        }
    }
}
