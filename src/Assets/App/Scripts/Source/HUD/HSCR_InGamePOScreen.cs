/*
 * Screen without a monitor background that uses mat_background and always reports monitor 3
 * instead of searching for the centre display.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_InGamePOScreen : AbstractHScreen
        {
            public override int GetMonitorIndexForThisScreen()
            {
                return 3;
            }

            public override bool MustShowMonitorBackground()
            {
                return false;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background";
            }
        }
    }
}
