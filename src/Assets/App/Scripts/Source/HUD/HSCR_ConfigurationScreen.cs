/*
 * Screen whose monitor background is switched by the public ShowMonitorBackground field, set in
 * the Inspector, and drawn with mat_background.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_ConfigurationScreen : AbstractHScreen
        {
            public bool ShowMonitorBackground;

            public override bool MustShowMonitorBackground()
            {
                return ShowMonitorBackground;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background";
            }
        }
    }
}
