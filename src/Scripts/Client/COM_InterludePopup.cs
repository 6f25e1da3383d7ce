/*
 * A popup that shows a localized title with a running seconds count. Show sets the label and
 * starts a coroutine that rewrites it once per second as "message [n]", until Close clears the
 * flag and stops that coroutine. The back and front hooks do nothing, and the first selected
 * object is the popup's own GameObject.
 */
using System.Collections;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class COM_InterludePopup : MonoBehaviour, IPopupPanel {
    public Text messageLabel;

    [Inject]
    private ILocalizationService _localization;

    public IGUIService guiManager { get; set; }
    private System.Func<string, bool> signalCallback;

    private bool isRunning = false;
    private IEnumerator updateTimerProc;
    public virtual void Show(IPopupData data)
    {        
        // Delegates to the two-argument overload with a null callback.
        Show(data, null);        
    }

    public virtual void Show(IPopupData data, System.Func<string, bool> callback)
    {
        messageLabel.text = _localization.Get(data.title);

        // The localized text is captured once, so each tick rebuilds from the original message
        // instead of appending to the previous count.
        updateTimerProc = UpdateTimer(messageLabel.text);
        isRunning = true;
        StartCoroutine(updateTimerProc);        
    }

    IEnumerator UpdateTimer(string message)
    {
        int counter = 0;
        while (isRunning)
        {
            // The first count appears after one second, for example "message [1]", then "message
            // [2]" a second later.
            yield return new WaitForSeconds(1f);
            counter++;
            messageLabel.text = string.Format("{0} [{1}]", message, counter);
        }        
    }

    public void Close()
    {
        isRunning = false;        
        StopCoroutine(updateTimerProc);
    }  

    public void GoBack(){ }

    public void GoFront() { }

    public GameObject firtSelectedObject { get { return this.gameObject; } }
}
