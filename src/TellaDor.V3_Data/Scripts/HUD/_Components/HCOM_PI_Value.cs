/*
 * Sends a PI activation message carrying the descriptor's action id, and raises OnClickPIButton
 * each time it does. When pressedTime is positive, a click also schedules a second send after that
 * many seconds. Clicking again while one is pending sends at once and cancels the pending send.
 */
using System;
using TellaDor.Debugger;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Value : AbstractHComponent, IPointerClickHandler
    {
        public event Action<Selectable> OnClickPIButton;

        [Inject]
        private INetworkMessageService netService;

        private HDES_PI_Value piDescriptor;

        /// <summary>
        /// True only while a delayed SendNetMessage is pending. A send or a cancel clears it.
        /// </summary>
        private bool scheduledMessage = false;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            piDescriptor = descriptor as HDES_PI_Value;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (scheduledMessage)
            {
                SendNetMessage();
                CancelScheduledMessage();
            }
            else
            {
                SendNetMessage();
                if (piDescriptor.pressedTime > 0.0f)
                {
                    // Invoke looks up the method by name, so renaming SendNetMessage would
                    // silently stop the delayed send.
                    Invoke("SendNetMessage", piDescriptor.pressedTime);
                    scheduledMessage = true;
                }
            }
        }

        /// <summary>
        /// CancelInvoke with the same name drops every pending delayed send on this component.
        /// </summary>
        public void CancelScheduledMessage()
        {
            CancelInvoke("SendNetMessage");
            scheduledMessage = false;
        }

        private void SendNetMessage()
        {
            if (OnClickPIButton != null)
            {
                OnClickPIButton(this.GetComponent<Selectable>());
            }

            netService.ClientSendMessageToServer((NetMessageType)EhiNetworkMessages.PI_ACTIVATION, new PIEventNetMessage(piDescriptor.actionId));
            scheduledMessage = false;
        }

        public override void ShowComponent(object screenData)
        {
            // Left unimplemented by design. This component doesn't require any initialization process
            return;
        }
    }

}
