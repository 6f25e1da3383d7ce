// Stand-in for ZenFulcrum Embedded Browser's IBrowserUI: what a browser reads its mouse/keyboard input from.
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public interface IBrowserUI
    {
        void InputUpdate();
        bool MouseHasFocus { get; }
        Vector2 MousePosition { get; }
        MouseButton MouseButtons { get; }
        Vector2 MouseScroll { get; }
        bool KeyboardHasFocus { get; }
        List<Event> KeyEvents { get; }
        BrowserCursor BrowserCursor { get; }
        BrowserInputSettings InputSettings { get; }
    }
}
