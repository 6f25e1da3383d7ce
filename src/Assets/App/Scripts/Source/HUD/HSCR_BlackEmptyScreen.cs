/*
 * Screen with no behaviour of its own that always shows the monitor background with the
 * mat_background material.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_BlackEmptyScreen : AbstractHScreen
        {

            public override bool MustShowMonitorBackground()
            {
                return true;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background";
            }
        }
    }
}
