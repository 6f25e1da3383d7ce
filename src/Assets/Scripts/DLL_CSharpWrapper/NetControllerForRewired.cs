/*
 * Turns network messages into Rewired button presses. PI_EVENT messages are registered as a server
 * broadcast to other clients and handled here, and each one marks its action id as pressed. The
 * next GetInputsFromHardware poll pushes those marks to the mapped buttons of the custom
 * controller and then resets them. Initialize builds the action-to-button table and wires the host
 * start and stop events; Dispose removes them and unregisters the handlers.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using Rewired;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;
using Zenject;

public class NetControllerForRewired : CustomControllerForRewired
{
    [Inject]
    private INetworkService netService;
    [Inject] 
    private INetworkMessageService netMessageService;
    [Inject]
    private IInputService inputService;
    private NetworkMessageID networkMessageId;
    
    private readonly Dictionary<int, bool> currentStatus = new Dictionary<int, bool>();
    private CustomController NetCustomController => rewiredController;
    private Dictionary<int, int> actionIdToButtonElementIdDict;
    
    public override void Initialize()
    {
        base.Initialize();
        // Without a custom controller, neither the table nor the network handlers are set up;
        // Dispose checks the same condition before unregistering.
        if (NetCustomController == null) return;
        InitMap();
        SubscribeToNet();
    }

    private void SubscribeToNet()
    {
        netService.OnHostStarted += SubscribeMessages;
        netService.OnHostStopped += UnsubscribeMessages;
        // This covers a connection that already exists at Initialize, so messages are registered
        // without waiting for OnHostStarted.
        if (netService.IsConnected())
        {
            SubscribeMessages();
        }
    }

    private void SubscribeMessages()
    {
        netMessageService.RegisterServerBroadcastOthers<PIEventNetMessage>(NetMessageType.PI_EVENT);
        // The returned id is kept because UnsubscribeMessages needs it to remove this handler.
        networkMessageId = netMessageService.RegisterClientMessageHandler<PIEventNetMessage>(NetMessageType.PI_EVENT, ReceiveEvent);
    }
    
    private void UnsubscribeMessages()
    {
        netMessageService.UnRegisterClientMessageHandler(networkMessageId);
        netMessageService.UnRegisterServerMessageHandler(NetMessageType.PI_EVENT);
    }
    
    private void InitMap()
    {
        var map = GetMap(NetCustomController);
        actionIdToButtonElementIdDict = CreateActionIdToButtonElementIdDict(map);
    }
    
    private ControllerMap GetMap(CustomController controller)
    {
        return ReInput.players.GetPlayer(GetPlayerName()).controllers.maps.GetAllMaps(ControllerType.Custom)
            .FirstOrDefault(map => map.controllerId == controller.id);
    }
    
    private Dictionary<int, int> CreateActionIdToButtonElementIdDict(ControllerMap map)
    {
        var result = new Dictionary<int, int>();
        foreach (ActionElementMap aem in map.ButtonMaps)
        {
            result[aem.actionId] = aem.elementIdentifierId;
        }
        return result;
    }
    
    private void ReceiveEvent(MessageBase netMsg)
    {
        var msg = netMsg as PIEventNetMessage;
        // This only sets a flag; the button is written on the next poll, so several events for one
        // action between polls count as one press.
        currentStatus[msg.actionId] = true;
    }
    
    public override void Dispose()
    {
        netService.OnHostStarted -= SubscribeMessages;
        netService.OnHostStopped -= UnsubscribeMessages;
        // Handlers are registered only through SubscribeMessages, so unregistering is skipped when
        // there is no controller or no connection.
        if (NetCustomController != null && netService.IsConnected())
        {
            UnsubscribeMessages();
        }
        base.Dispose();
        currentStatus.Clear();
    }

    public override void GetInputsFromHardware()
    {
        foreach (var kv in currentStatus)
        {
            var actionId = kv.Key;
            var isActive = kv.Value;
            // Action ids with no button map in this player's custom map are skipped.
            if (!actionIdToButtonElementIdDict.TryGetValue(actionId, out var buttonElementId)) continue;
            NetCustomController.SetButtonValueById(buttonElementId, isActive);
        }
        currentStatus.SetValueToAll(false);
    }

    public override string GetControllerName()
    {
        return "Net";
    }
}
