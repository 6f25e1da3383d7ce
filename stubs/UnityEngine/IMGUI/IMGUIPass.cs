// Stand-in hooks of the IMGUI stand-in (not a Unity API). The engine loop runs one OnGUI pass a frame; this keeps
// the texts that the pass drew (window titles, labels, buttons, toggles, fields) and takes the clicks, typing and
// slider moves that a host feeds in: a click on a text makes the first button with that text in the next OnGUI pass
// return true, or flips the first toggle with that text, as a mouse click on it would; a text typed into a field or a
// value a slider is moved to goes to the text field (or slider) of that index in the next pass, counted in the order
// drawn from 0, which returns it. Input that meets no control in that pass is lost.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class IMGUIPass
    {
        static readonly List<string> drawing = new List<string>();
        static readonly List<string> clicks = new List<string>();
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static readonly Dictionary<int, float> slid = new Dictionary<int, float>();
        static int fields;
        static int sliders;

        /// <summary>The texts drawn by the last OnGUI pass, in the order drawn.</summary>
        public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();

        /// <summary>Clicks the button showing that text in the next OnGUI pass.</summary>
        public static void Click(string text) => clicks.Add(text);

        /// <summary>Types the text into the text field of that index in the next OnGUI pass, in place of what it holds.</summary>
        public static void Type(int field, string text) => typed[field] = text;

        /// <summary>Moves the slider of that index in the next OnGUI pass to the value.</summary>
        public static void Slide(int slider, float value) => slid[slider] = value;

        internal static void Begin()
        {
            drawing.Clear();
            fields = sliders = 0;
        }

        internal static void End()
        {
            Drawn = drawing.ToList();
            clicks.Clear();
            typed.Clear();
            slid.Clear();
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

        internal static bool Toggle(bool value, string text) => Button(text) ? !value : value;

        internal static string TextField(string text) => typed.Remove(fields++, out var input) ? input : text;

        internal static float Slider(float value, float start, float end) =>
            slid.Remove(sliders++, out var moved) ? Mathf.Clamp(moved, Mathf.Min(start, end), Mathf.Max(start, end)) : value;
    }
}
