using System;

namespace TellaDor.HUD
{
    /// <summary>
    /// A HUD button that tells its listeners when it is clicked (or submitted).
    /// </summary>
    public class HClickButton : HButton
    {
        public event Action OnClickButton;

        public override void ProcessOnClick()
        {
            OnClickButton?.Invoke();
        }

        public override void ApplyData(object data)
        {
            DataObject = data;
        }

        public override void RefreshData(object data)
        {
            DataObject = data;
        }
    }
}
