// Stand-in for ZenFulcrum Embedded Browser's BrowserCursor: the mouse cursor the page asks for. No page
// runs here, so it stays the default cursor (no texture) and never changes.
using System;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class BrowserCursor
    {
        /// <summary>Called when the page changes the cursor.</summary>
        public event Action cursorChange;

        public Texture2D Texture { get; private set; }

        public Vector2 Hotspot { get; private set; }
    }
}
