/*
 * Screen whose monitor background follows the public ShowMonitorBackground field, drawn with
 * mat_background_lines; it also receives an IConfiguration through Zenject field injection.
 */
using Zenject;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_FreePractice : AbstractHScreen
        {
            public bool ShowMonitorBackground;

            [Inject]
            private IConfiguration _configuration;

            public override bool MustShowMonitorBackground()
            {
                return ShowMonitorBackground;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background_lines";
            }
        }
    }
}
