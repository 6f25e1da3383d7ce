/*
 * Keeps an enable/disable collision toggle pair in step with the server. ShowComponent subscribes
 * to both physics buttons' click events and to network errors, then selects the Disable toggle as
 * the starting state, and OnDisable removes the same subscriptions. A click records which button
 * was pressed and turns its toggle on. A later NETPHYSICS error switches the toggle back to the
 * other button.
 */
using TellaDor.HCommons;
using TellaDor.Services;
using TellaDor.Services.Network;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_InstructorCollision : InstructorHComponent
    {
        [Inject]
        private INetworkMessageService networkMessageService;
        HDES_PI_InstructorCollision instCollisionDescriptor;
        /// <summary>
        /// Last clicked physics button. It stays null until the first click, and
        /// RestorePreviousState compares it with EnableButton.
        /// </summary>
        private UnityEngine.UI.Selectable currentSelectable;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            instCollisionDescriptor.EnableButton.GetComponent <HCOM_PI_PhysicsButton>().OnClickPISelectable += OnClickPISelectable;
            instCollisionDescriptor.DisableButton.GetComponent <HCOM_PI_PhysicsButton>().OnClickPISelectable += OnClickPISelectable;
            networkMessageService.onNetError += OnNetError;

            instCollisionDescriptor.DisableButton.GetComponent<Toggle>().isOn = true;
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            instCollisionDescriptor = (HDES_PI_InstructorCollision)descriptor;
        }

        private void OnDisable()
        {
            instCollisionDescriptor.EnableButton.GetComponent<HCOM_PI_PhysicsButton>().OnClickPISelectable -= OnClickPISelectable;
            instCollisionDescriptor.DisableButton.GetComponent<HCOM_PI_PhysicsButton>().OnClickPISelectable -= OnClickPISelectable;

            if (ObjectUtil.IsNotNull(networkMessageService))
            {
                networkMessageService.onNetError -= OnNetError;
            }
        }

        private void OnNetError(NetError obj)
        {
            // Other error kinds, and errors that arrive before any click, are ignored.
            if (obj == NetError.NETPHYSICS && ObjectUtil.IsNotNull(currentSelectable))
            {
                RestorePreviousState();
            }
        }

        private void RestorePreviousState()
        {
            // Treats the pair as having two states: if Enable was the failed choice, Disable is
            // turned back on, and any other recorded button restores Enable.
            if (currentSelectable == instCollisionDescriptor.EnableButton)
            {
                instCollisionDescriptor.DisableButton.GetComponent<Toggle>().isOn = true;
            }
            else
            {
                instCollisionDescriptor.EnableButton.GetComponent<Toggle>().isOn = true;
            }
        }

        private void OnClickPISelectable(Selectable obj)
        {
            if (obj != null)
            {
                currentSelectable = obj;
                if (obj.GetComponent<Toggle>())
                {
                    obj.GetComponent<Toggle>().isOn = true;
                }
            }
        }
    }
}
