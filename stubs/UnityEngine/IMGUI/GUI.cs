// Stand-in for Unity's immediate-mode GUI (GUI and GUILayout), used by debug windows in OnGUI: there is no screen or
// mouse here, so controls draw nothing and return the values passed in (fields keep their text); a button is clicked,
// a toggle flipped, a field typed into or a slider moved only when a host feeds that in (StandIn.IMGUIPass), which
// also keeps the texts drawn. A window calls its
// function once per call, so its contents run as in Unity's layout pass.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = ScriptableObject.CreateInstance<GUISkin>();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text) => StandIn.IMGUIPass.Draw(text);
        public static void Label(Rect position, string text, GUIStyle style) => StandIn.IMGUIPass.Draw(text);
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static bool Button(Rect position, string text) => StandIn.IMGUIPass.Button(text);
        public static bool Button(Rect position, string text, GUIStyle style) => StandIn.IMGUIPass.Button(text);
        public static bool Button(Rect position, GUIContent content) => StandIn.IMGUIPass.Button(content?.text);
        public static bool Button(Rect position, Texture image) => false;
        public static bool Toggle(Rect position, bool value, string text) => StandIn.IMGUIPass.Toggle(value, text);
        public static string TextField(Rect position, string text) => StandIn.IMGUIPass.TextField(text);
        public static string TextField(Rect position, string text, int maxLength) => StandIn.IMGUIPass.TextField(text);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => StandIn.IMGUIPass.Slider(value, leftValue, rightValue);
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) => StandIn.IMGUIPass.Slider(value, topValue, bottomValue);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            StandIn.IMGUIPass.Draw(text);
            func?.Invoke(id);
            return clientRect;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => Window(id, clientRect, func, text);
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) => Window(id, clientRect, func, content?.text);

        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void FocusWindow(int windowID) { }
        public static void BringWindowToFront(int windowID) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption("MinWidth", minWidth);
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption("MaxWidth", maxWidth);
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption("MinHeight", minHeight);
        public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption("MaxHeight", maxHeight);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand ? 1f : 0f);
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption("ExpandHeight", expand ? 1f : 0f);

        public static void Label(string text, params GUILayoutOption[] options) => StandIn.IMGUIPass.Draw(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => StandIn.IMGUIPass.Draw(text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => StandIn.IMGUIPass.Draw(content?.text);
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) => StandIn.IMGUIPass.Draw(text);
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) => StandIn.IMGUIPass.Draw(text);
        public static bool Button(string text, params GUILayoutOption[] options) => StandIn.IMGUIPass.Button(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => StandIn.IMGUIPass.Button(text);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => StandIn.IMGUIPass.Button(content?.text);
        public static bool Button(Texture image, params GUILayoutOption[] options) => false;
        public static bool RepeatButton(string text, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => StandIn.IMGUIPass.Toggle(value, text);
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => StandIn.IMGUIPass.Toggle(value, text);
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => selected;
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => selected;
        public static string TextField(string text, params GUILayoutOption[] options) => StandIn.IMGUIPass.TextField(text);
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => StandIn.IMGUIPass.TextField(text);
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => StandIn.IMGUIPass.TextField(text);
        public static string TextArea(string text, params GUILayoutOption[] options) => text;
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => StandIn.IMGUIPass.Slider(value, leftValue, rightValue);
        public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => StandIn.IMGUIPass.Slider(value, leftValue, rightValue);
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);
    }
}
