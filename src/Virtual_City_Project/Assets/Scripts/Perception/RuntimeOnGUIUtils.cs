using UnityEngine;

namespace Perception
{
    /// <summary>
    /// Helpers for the runtime (IMGUI) debug windows: screen-relative areas and section titles.
    /// </summary>
    public static class RuntimeOnGUIUtils
    {
        /// <summary>Area placed and sized as fractions (0..1) of the current screen.</summary>
        public static Rect GenerateAreaRectByScreenPercentages(float x, float y, float width, float height)
        {
            return new Rect(Screen.width * x, Screen.height * y, Screen.width * width, Screen.height * height);
        }

        /// <summary>Bold title label of the given font size and width, aligned as asked.</summary>
        public static void PrintTitle(string title, TextAnchor alignment, int fontSize, float width)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = alignment;
            style.fontSize = fontSize;
            style.fontStyle = FontStyle.Bold;
            GUILayout.Label(title, style, GUILayout.Width(width));
        }
    }
}
