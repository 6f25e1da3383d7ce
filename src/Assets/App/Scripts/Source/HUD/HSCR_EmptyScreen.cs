/*
 * Placeholder screen that overrides every lifecycle method with an empty body, so it builds no
 * handlers, registers nothing and never moves focus. It reports no default or last selected object
 * in the screen, always shows the monitor background with mat_background, and sits on monitor 1.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_EmptyScreen : AbstractHScreen
        {
            public override GameObject defaultSelectedObjectInScreen
            {
                get { return null; }
            }

            public override GameObject lastSelectedObjectInScreen
            {
                get { return null; }
            }

            public override void InitializeScreen()
            {
            }

            public override void ShowScreen(object screenData)
            {
            }

            public override void HideScreen()
            {
            }

            public override void GoBack()
            {
            }

            public override void GoFront()
            {
            }

            [System.Obsolete]
            public override bool MustShowStudentInfo()
            {
                return false;
            }

            public override bool MustShowMonitorBackground()
            {
                return true;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background";
            }

            /// <summary>
            /// Incoming components are dropped, so the inherited registry is never created for this
            /// screen.
            /// </summary>
            public override void RegisterComponent(IHComponent component)
            {
            }

            /// <summary>
            /// Fixed at 1, so the camera service's centre-display lookup is never used.
            /// </summary>
            public override int GetMonitorIndexForThisScreen()
            {
                return 1;
            }
        }
    }
}
