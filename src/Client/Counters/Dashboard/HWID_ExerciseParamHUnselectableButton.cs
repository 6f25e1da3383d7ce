using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A row of a menu that cannot be chosen (the header of the teaching plan's courses and exercises): it shows the
    /// text it is given.
    /// </summary>
    public class HWID_ExerciseParamHUnselectableButton : HWidget
    {
        public Text Label;

        public override void ApplyData(object data)
        {
            DataObject = data;
            Label.text = data as string;
            if (UIButtonComponent != null)
            {
                UIButtonComponent.interactable = false;
            }
        }

        public override void RefreshData(object data)
        {
            ApplyData(data);
        }

        public new static string ToString()
        {
            return typeof(HWID_ExerciseParamHUnselectableButton).ToString();
        }
    }
}
