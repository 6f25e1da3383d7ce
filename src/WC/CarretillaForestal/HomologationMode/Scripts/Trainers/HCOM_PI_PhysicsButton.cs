/*
 * Acts as a physics on/off button. Each click sends a PIPhysicsChangeNetMessage carrying the
 * descriptor's activatePhysics flag to the server as message type PI_ACTIONS, then raises
 * OnClickPISelectable with this object's Selectable so a panel can track which button was pressed.
 * ShowComponent does nothing.
 */
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_PhysicsButton : AbstractHComponent, IPointerClickHandler
    {
        [Inject]
        private INetworkMessageService netService;

        private HDES_PI_PhysicsButton piDescriptor;

        public event Action<UnityEngine.UI.Selectable> OnClickPISelectable;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            piDescriptor = descriptor as HDES_PI_PhysicsButton;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            netService.ClientSendMessageToServer((NetMessageType)NetServicesPorts.PI_ACTIONS,
                new PIPhysicsChangeNetMessage(piDescriptor.activatePhysics, false));

            if (ObjectUtil.IsNotNull(OnClickPISelectable))
            {
                OnClickPISelectable.Invoke(GetComponent<Selectable>());
            }
        }

        public override void ShowComponent(object screenData)
        {
        }
    }
}
