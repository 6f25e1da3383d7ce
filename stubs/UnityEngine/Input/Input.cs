// Stand-in for Unity's legacy Input: this machine has no keyboard, mouse or joystick for the player, so no key or
// button is held, the mouse stays at its position and axes read 0 unless a host feeds a state in (the Set methods, the
// mouse buttons as KeyCode.Mouse0.., mousePosition); "down" and "up" last the frame in which the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> changedFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool mousePresent => false;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown { get { foreach (var k in held) if (GetKeyDown(k)) return true; return false; } }
        public static string inputString => string.Empty;
        public static int touchCount => 0;

        // Lets a host press or release a key (or mouse button); the change is seen from this frame on.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) changedFrame[key] = Time.frameCount;
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // A new start of the player: no key held, no axis or mouse moved.
        internal static void Reset()
        {
            held.Clear(); changedFrame.Clear(); axes.Clear(); mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKey(string name) => GetKey(FromName(name));
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && ChangedNow(key);
        public static bool GetKeyDown(string name) => GetKeyDown(FromName(name));
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && ChangedNow(key);
        public static bool GetKeyUp(string name) => GetKeyUp(FromName(name));

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        public static string[] GetJoystickNames() => new string[0];

        public static void ResetInputAxes()
        {
            held.Clear();
            axes.Clear();
        }

        static bool ChangedNow(KeyCode key) => changedFrame.TryGetValue(key, out var f) && f == Time.frameCount;

        static KeyCode FromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            string n = name.Replace(" ", string.Empty);
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n.StartsWith("[") && n.EndsWith("]") && n.Length == 3 && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (n == "enter") n = "return";
            if (n == "ctrl" || n == "leftctrl") n = "leftcontrol";
            return System.Enum.TryParse(n, true, out KeyCode k) ? k : KeyCode.None;
        }
    }
}
