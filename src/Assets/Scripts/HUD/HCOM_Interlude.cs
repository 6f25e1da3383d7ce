/*
 * Shows a localized interlude message and appends a running count of seconds to it. ShowMessage
 * sets the label and starts a coroutine that ticks once per second while a running flag stays set;
 * HideMessage and OnDestroy stop it.
 */
using System.Collections;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_Interlude : AbstractHComponentWithMessagingSupport
    {
        public HDES_Interlude InterludeDescriptor;

        private IEnumerator _updateTimerProc;

        private bool _isRunning;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            InterludeDescriptor = descriptor as HDES_Interlude;
        }

        public override void ShowMessage(IHUDMessage message)
        {
            InterludeMessageData interludeMessageData = message as InterludeMessageData;
            // The message is ignored while the component is inactive, since Unity cannot start a
            // coroutine on an inactive object.
            if (interludeMessageData != null && InterludeDescriptor != null && InterludeDescriptor.messageLabel != null && isActiveAndEnabled)
            {
                InterludeDescriptor.messageLabel.text = Localization.Get(interludeMessageData.message);
                // Stops the previous counter first so only one coroutine writes to the label.
                if (_isRunning)
                {
                    _isRunning = false;
                    StopCoroutine(_updateTimerProc);
                }
                _updateTimerProc = UpdateTimer(InterludeDescriptor.messageLabel.text);
                _isRunning = true;
                StartCoroutine(_updateTimerProc);
            }
        }

        public override void HideMessage()
        {
            _isRunning = false;
            StopCoroutine(_updateTimerProc);
        }

        private IEnumerator UpdateTimer(string message)
        {
            int counter = 0;
            WaitForSeconds waitTime = new WaitForSeconds(1f);
            while (_isRunning)
            {
                yield return waitTime;
                // The base text is captured once, so after two seconds a message "M" reads "M [2]"
                // instead of growing with each tick.
                InterludeDescriptor.messageLabel.text = string.Format("{0} [{1}]", message, ++counter);
            }
        }

        public override void ShowComponent(object screenData)
        { }

        void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
