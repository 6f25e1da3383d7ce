using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_MainMenu : AbstractHComponentDescriptor
    {
        public Selectable FreePracticeSelectable;
        public Selectable TeachingPlanSelectable;
        public Selectable DisconnectSelectable;
    }
}
