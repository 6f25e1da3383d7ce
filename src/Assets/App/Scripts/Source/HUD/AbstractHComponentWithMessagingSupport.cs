namespace TellaDor
{
    namespace HUD
    {
        /// <summary>
        /// A part of a HUD screen that shows the messages sent to the screen (AbstractHScreenWithMessagingSupport
        /// passes them on). The old messages (none or a bare text) are shown as an interlude message of that text.
        /// </summary>
        public abstract class AbstractHComponentWithMessagingSupport : AbstractHComponent, ICanShowMessages
        {
            [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
            public virtual void ShowMessage()
            {
                ShowMessage(string.Empty);
            }

            [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
            public virtual void ShowMessage(string message)
            {
                ShowMessage(new InterludeMessageData(message));
            }

            public abstract void ShowMessage(IHUDMessage message);

            public virtual void HideMessage()
            {
            }
        }
    }
}
