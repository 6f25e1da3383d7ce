using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The vertical grid of a menu's rows (the courses and exercises of a teaching plan): a vertical layout group
    /// that the menu lays out again each time it fills it.
    /// </summary>
    public class UIGrid : VerticalLayoutGroup
    {
    }
}
