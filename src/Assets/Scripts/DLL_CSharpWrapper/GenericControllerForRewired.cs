/*
 * Lets other code fire Rewired actions as if a physical button were pressed. ThrowsAction records
 * an action id, and the next GetInputsFromHardware poll pushes it to the mapped button of the
 * custom controller and then resets it. Initialize must run first, because it builds the
 * action-to-button table that the poll reads.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using Rewired;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;
using Zenject;

public class FalseEventsControllerForRewired : CustomControllerForRewired
{
    private readonly Dictionary<int, bool> currentStatus = new Dictionary<int, bool>();
    [Inject]
    private IInputService inputService;

    private CustomController FalseEventsCustomController => rewiredController;
    private Dictionary<int, int> actionIdToButtonElementIdDict;
    
    public bool ExistCustomController() => FalseEventsCustomController.IsNotNull();
    
    public override void Initialize()
    {
        base.Initialize();
        InitMap();
    }

    private void InitMap()
    {
        // Without a custom controller the table is never built and stays null.
        if(FalseEventsCustomController.IsNull()) return;
        var map = GetMap(FalseEventsCustomController);
        actionIdToButtonElementIdDict = CreateActionIdToButtonElementIdDict(map);
    }

    private ControllerMap GetMap(CustomController controller)
    {
        return ReInput.players.GetPlayer(GetPlayerName()).controllers.maps.GetAllMaps(ControllerType.Custom)
            .FirstOrDefault(map => map.controllerId == controller.id);
    }
    
    /// <summary>
    /// When several button maps bind the same action, the last one listed wins, so each action
    /// drives exactly one element.
    /// </summary>
    private Dictionary<int, int> CreateActionIdToButtonElementIdDict(ControllerMap map)
    {
        var result = new Dictionary<int, int>();
        foreach (ActionElementMap aem in map.ButtonMaps)
        {
            result[aem.actionId] = aem.elementIdentifierId;
        }
        return result;
    }
    
    /// <summary>
    /// Repeated calls for the same action before a poll collapse into a single press.
    /// </summary>
    public void ThrowsAction(int actionId)
    {
        currentStatus[actionId] = true;
    }
    
    public override void Dispose()
    {
        base.Dispose();
        currentStatus.Clear();
    }

    public override void GetInputsFromHardware()
    {
        foreach (var kv in currentStatus)
        {
            var actionId = kv.Key;
            var isActive = kv.Value;
            // Only action ids that have a button map may be thrown, because this indexer has no
            // fallback for a missing key.
            var buttonElementId = actionIdToButtonElementIdDict[actionId];
            FalseEventsCustomController.SetButtonValueById(buttonElementId, isActive);
        }
        // The reset runs after every value has been pushed, so a thrown action reads as pressed
        // for one poll.
        currentStatus.SetValueToAll(false);
    }

    public override string GetControllerName()
    {
        return "FalseEvents";
    }
}
