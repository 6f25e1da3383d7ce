/*
 * Screen base that forwards every message call to the messaging-capable components found under it.
 * GetMaterialBackgroundName is fixed to an empty string here, which leaves
 * MustShowMonitorBackground to subclasses. ShowScreen runs the base build before scanning, so
 * handlers created from descriptors already exist when the scan looks for messaging components.
 */
using System.Collections.Generic;

namespace TellaDor
{
    namespace HUD
    {
        public abstract class AbstractHScreenWithMessagingSupport : AbstractHScreen, ICanShowMessages
        {
            /// <summary>
            /// Filled only by ShowScreen; message calls made before the first show reach no
            /// component.
            /// </summary>
            protected List<AbstractHComponentWithMessagingSupport> componentsThatCanShowMessages = new List<AbstractHComponentWithMessagingSupport>();

            public override string GetMaterialBackgroundName()
            {
                return string.Empty;
            }

            public override void ShowScreen(object screenData)
            {
                base.ShowScreen(screenData);
                // Components on inactive children are skipped by this scan, and the != check uses
                // Unity's null test, which also drops destroyed objects.
                AbstractHComponentWithMessagingSupport[] allComponetsThatCanShowMessages = this.transform.GetComponentsInChildren<AbstractHComponentWithMessagingSupport>();
                for (int i = 0; i < allComponetsThatCanShowMessages.Length; ++i)
                {
                    if (allComponetsThatCanShowMessages[i] != null)
                    {
                        componentsThatCanShowMessages.Add(allComponetsThatCanShowMessages[i]);
                    }
                }
            }

            /// <summary>
            /// Each overload reaches the components in the order the scan found them.
            /// </summary>
            public void ShowMessage()
            {
                for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
                {
                    componentsThatCanShowMessages[i].ShowMessage();
                }
            }

            public void ShowMessage(string message)
            {
                for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
                {
                    componentsThatCanShowMessages[i].ShowMessage(message);
                }
            }

            public void ShowMessage(IHUDMessage message)
            {
                for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
                {
                    componentsThatCanShowMessages[i].ShowMessage(message);
                }
            }

            public void HideMessage()
            {
                for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
                {
                    componentsThatCanShowMessages[i].HideMessage();
                }
            }
        }
    }
}
