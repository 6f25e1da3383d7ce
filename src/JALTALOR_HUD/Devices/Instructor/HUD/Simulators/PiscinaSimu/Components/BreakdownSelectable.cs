using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A selectable button of the instructor's failures panel: one failure (breakdown) to trigger, or the restore button.
    /// </summary>
    public class BreakdownSelectable : Selectable
    {
    }
}
