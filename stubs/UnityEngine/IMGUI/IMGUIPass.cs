// Stand-in hooks of the IMGUI stand-in (not a Unity API). The engine loop runs one OnGUI pass a frame; this keeps
// the texts that the pass drew (window titles, labels, buttons, toggles, fields) and takes the clicks that a host
// feeds in: a click on a text makes the first button with that text in the next OnGUI pass return true, as a
// mouse click on it would. A click that meets no button in that pass is lost.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class IMGUIPass
    {
        static readonly List<string> drawing = new List<string>();
        static readonly List<string> clicks = new List<string>();

        /// <summary>The texts drawn by the last OnGUI pass, in the order drawn.</summary>
        public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();

        /// <summary>Clicks the button showing that text in the next OnGUI pass.</summary>
        public static void Click(string text) => clicks.Add(text);

        internal static void Begin() => drawing.Clear();

        internal static void End()
        {
            Drawn = drawing.ToList();
            clicks.Clear();
        }

        internal static void Draw(string text)
        {
            if (!string.IsNullOrEmpty(text)) drawing.Add(text);
        }

        internal static bool Button(string text)
        {
            Draw(text);
            return text != null && clicks.Remove(text);
        }
    }
}
