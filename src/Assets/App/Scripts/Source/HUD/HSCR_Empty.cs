/*
 * Screen whose monitor background follows the public showMonitor field set in the Inspector, using
 * the mat_background material.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_Empty : AbstractHScreen
        {
            public bool showMonitor;

            public override bool MustShowMonitorBackground()
            {
                return showMonitor;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background";
            }
        }
    }
}
