namespace TellaDor.HUD
{
    /// <summary>
    /// A popup panel of the HUD: the sets of buttons that PopUpData.buttons asks it to show
    /// (flags: 1 accept, 2 cancel, as SimplePopup reads them).
    /// </summary>
    public class PopUp
    {
        public enum ButtonSet
        {
            NONE = 0,
            OK = 1,
            CANCEL = 2,
            OK_CANCEL = 3
        }
    }
}
