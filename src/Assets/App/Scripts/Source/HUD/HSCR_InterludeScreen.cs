/*
 * InterludeData is a PopUpData subtype that adds nothing. HSCR_InterludeScreen is a messaging
 * screen that always shows the monitor background with mat_background_lines; its ShowScreen only
 * forwards to the base.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {

        public class InterludeData : PopUpData
        {
        }

        public class HSCR_InterludeScreen : AbstractHScreenWithMessagingSupport
        {
            public override void ShowScreen(object screenData)
            {
                base.ShowScreen(screenData);
            }

            public override bool MustShowMonitorBackground()
            {
                return true;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background_lines";
            }
        }
    }
}
