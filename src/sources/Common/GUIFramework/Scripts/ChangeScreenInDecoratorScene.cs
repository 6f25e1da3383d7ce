/*
 * Switches the GUI to the screen named in ScreenName once the injected GUI service is ready,
 * either immediately or when its OnServiceReady event fires.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;

public class ChangeScreenInDecoratorScene : MonoBehaviour
{
    [Inject]
    private IGUIService _guiService;

    public string ScreenName = "EmptyScreen";

    [Inject]
    void Init() 
    {
        if (_guiService.IsServiceReady == true)
        {
            GuiServiceOnGlobalServiceInitialized();
        }
        else
        {
            _guiService.OnServiceReady += GuiServiceOnGlobalServiceInitialized;
        }
    }

    private void GuiServiceOnGlobalServiceInitialized(IService service = null)
    {
        // Unsubscribes only when handed a service; Init's direct call passes null and never
        // subscribed on that path.
        if(service != null)
            _guiService.OnServiceReady -= GuiServiceOnGlobalServiceInitialized;
        _guiService.ChangeScreen(ScreenName);
    }
}
