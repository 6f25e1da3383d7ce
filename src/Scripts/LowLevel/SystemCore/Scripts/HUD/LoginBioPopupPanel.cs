/*
 * Shows the message from the given popup data in a label. When a callback is supplied, it is
 * invoked at once with an empty string and its result is ignored. Close, GoBack and GoFront do
 * nothing, and the panel's own game object is reported as the first selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using SimuCore.Managers;
using TellaDor.HUD;
using TellaDor.Services;

namespace SimuCore.HUD
{
    public class LoginBioPopupPanel : MonoBehaviour, IPopupPanel
    {
        public Text messageLabel;

        public IGUIService guiManager { get; set; }

        public virtual void Show(IPopupData data)
        {
            Show(data, null);
        }

        public virtual void Show(IPopupData data, System.Func<string, bool> callback)
        {
            messageLabel.text = data.message;

            if (callback != null)
            {
                callback.Invoke(string.Empty);
            }
        }

        public virtual void Close()
        {

        }

        public void GoBack()
        {
           
        }

        public void GoFront()
        {
            
        }

        public GameObject firtSelectedObject => gameObject;
    }
}
