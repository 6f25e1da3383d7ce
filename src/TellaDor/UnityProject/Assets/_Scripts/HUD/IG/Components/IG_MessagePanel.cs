/*
 * Shows infraction and praxis notices from the data bus as a stack of text panels, and each panel
 * fades out on its own. InitializeComponent stores the descriptor, subscribes SetErrors to the
 * Infraction key and clears any leftover panels. SetErrors turns each event into a localized
 * message, picks the icon colour and calls ShowMessage. ShowMessage spawns a panel and starts a
 * fade coroutine for it. The shared infractionList holds the live panels, oldest first, and both
 * ShowMessage and the fade coroutine change it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_MessagePanel : AbstractHComponentWithMessagingSupport
    {
        protected HDES_IG_MessagePanel messagePanelDescriptor;

        /// <summary>
        /// DataBus inicialiaze.
        /// </summary>
        [Inject] protected IDataBusService databus;

        /// <summary>
        /// Live panels in creation order, so index 0 is always the oldest one.
        /// </summary>
        private List<UnityEngine.Object> infractionList = new List<UnityEngine.Object>();
        /// <summary>
        /// Icon colour for the next panel. SetErrors writes it just before it calls ShowMessage, so
        /// the colour must be set before that call.
        /// </summary>
        private Color iconColor = Color.white;

        public override void ShowComponent(object screenData)
        {

        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            //Get and set descrption component
            messagePanelDescriptor = (HDES_IG_MessagePanel)descriptor;

            SubscribeToBus();
            SetInitialValues();
        }
        public override void ShowMessage(IHUDMessage message)
        {
            if(message is InfractionMessageData)
            {
                // Caps the stack. With 4 panels live, the oldest is removed and hidden, and adding
                // the new one brings the count back to 4. The hidden panel's own coroutine still
                // runs and destroys it when its fade ends.
                if(infractionList.Count > 3)
                {
                    var infractionToRemove = (GameObject)infractionList[0];
                    infractionList.RemoveAt(0);
                    infractionToRemove.SetActive(false);
                }
                var panelPrefab = HUDTools.AddChild(messagePanelDescriptor.verticalLayout.gameObject, messagePanelDescriptor.messagePanelPrefab);
                var hdes_panelPrefab = panelPrefab.GetComponent<HDES_IG_MessagePanelPrefab>();
                hdes_panelPrefab.message.text = message.message;
                hdes_panelPrefab.icon.color = iconColor;
                // Full opacity is needed because the fade coroutine loops until alpha reaches 0.
                panelPrefab.GetComponent<CanvasGroup>().alpha = 1;
                infractionList.Add(panelPrefab);
                
                // Puts the newest panel at the top of the vertical layout.
                panelPrefab.transform.SetAsFirstSibling();

                // Started by name, so the coroutine is found through the string
                // "ShowInfractionPanel".
                StartCoroutine("ShowInfractionPanel", panelPrefab);
            }
        }

        /// <summary>
        /// Vanish Animation.
        /// </summary>
        IEnumerator ShowInfractionPanel(object infraction)
        {
            // Keeps the panel fully visible for 3 seconds, then lowers alpha by 1 per second. A
            // panel therefore lasts about 4 seconds.
            bool initialTime = true;
            while (infraction != null && ((GameObject)infraction).GetComponent<CanvasGroup>().alpha > 0)
            {
                if(initialTime)
                {
                    yield return new WaitForSeconds(3);
                    initialTime = false;
                }

                ((GameObject)infraction).GetComponent<CanvasGroup>().alpha -= 1 * Time.deltaTime;            

                yield return null;
            }

            // If ShowMessage already evicted this panel, Remove finds nothing in the list, but the
            // object is still destroyed.
            if (infraction != null)
            {
                infractionList.Remove((GameObject)infraction);
                DestroyImmediate((GameObject)infraction);
            }
        }

        private void OnDisable()
        {
            UnsubscribeToBus();
        }

        /// <summary>
        /// Subscribe to data bus.
        /// </summary>
        private void SubscribeToBus()
        {
            databus.SubscribeOnWriteValue(DataBusKey.Infraction, SetErrors);
        }

        /// <summary>
        /// Unsubscribe to data bus.
        /// </summary>
        private void UnsubscribeToBus()
        {
            databus.UnsubscribeOnWriteValue(DataBusKey.Infraction, SetErrors);
        }

        /// <summary>
        /// Initial values.
        /// </summary>
        void SetInitialValues()
        {
            // Empties the list and destroys any existing children of the layout, so the panel
            // starts blank.
            infractionList.Clear();
            HUDTools.DestroyChildren(messagePanelDescriptor.verticalLayout.gameObject.transform);
        }

        private void SetErrors(DataBusObject data)
        {
            if (data.Id.Equals(DataBusKey.Infraction))
            {
                // Only the Infraction and Praxis categories produce a message, and other
                // categories are ignored. Both cases use the event's LocutionKey as the
                // localization key and differ only in icon colour.
                if (((InfractionEventData)data.Value).Category.Equals(Category.Infraction))
                {
                    InfractionMessageData infraction = new InfractionMessageData(Localization.Get(((InfractionEventData)data.Value).LocutionKey));
                    iconColor = HUDDefaultConstants.InfractionColor;
                    ShowMessage(infraction);
                }
                else if (((InfractionEventData)data.Value).Category.Equals(Category.Praxis))
                {
                    InfractionMessageData infraction = new InfractionMessageData(Localization.Get(((InfractionEventData)data.Value).LocutionKey));
                    iconColor = HUDDefaultConstants.PraxisColor;
                    ShowMessage(infraction);
                }
            }
        }

        /// <summary>
        /// Gets the value from a DataBusKey.
        /// </summary>
        private T GetValue<T>(DataBusKey id, T defaultValue)
        {
            // Returns defaultValue when the bus has no entry for id. Otherwise it casts the stored
            // value to T, which throws InvalidCastException if the stored type differs.
            DataBusObject obj;
            if (!databus.TryRead(id, out obj))
            {
                return defaultValue;
            }
            else
            {
                return (T)obj.Value;
            }
        }
    }
}
