using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenFulcrum.EmbeddedBrowser;

namespace TellaDor.HUD
{
    /// <summary>
    /// Acts as the IBrowserUI for the Browser on the same object. It shows the browser's texture in
    /// the RawImage and turns UGUI pointer and selection events plus Unity Input into mouse and key
    /// state. Each click also scans the page HTML for download divs.
    /// </summary>
    [RequireComponent(typeof(RawImage))]
    [RequireComponent(typeof(Browser))]
    public class SMKBrowserUI : MonoBehaviour, IBrowserUI, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {
        protected RawImage myImage;
        protected Browser browser;
        string downloadTelemetryUrl;
        string downloadReplayUrl;
        string autoDownloadUrl;

        /// <summary>
        /// CheckDownloadCode calls this without a null check, so it must be assigned before the
        /// first click on the browser.
        /// </summary>
        public BrowserPopup downloadsPopup;

        /// <summary>
        /// The raycaster that's used for mouse interaction (should be the same as the one being used for UGUI raycasting).
        /// </summary>
        protected BaseRaycaster raycaster;

        protected RectTransform rTransform;

        #region IBrowserUI properties

        /// <summary>
        /// If false, no mouse/keyboard input events will be read.
        /// </summary>
        public bool enableInput = true;

        protected bool _mouseHasFocus;
        /// <summary>
        /// If true, the mouse is currently hovering over the browser.  (Always false if enableInput is false.)
        /// </summary>
        public bool MouseHasFocus { get { return _mouseHasFocus && enableInput; } }

        ///<summary>
        ///The mouse position (relative to the HTML frame) that should be sent to the browser.
        ///You may set this to an out-of-bounds position to fake out-of-bounds mouse positions.
        ///</summary>
        public Vector2 MousePosition { get; private set; }

        /// <summary>
        /// The current position of the mouse buttons for interactions with the browser.
        /// You may set this to fake odd mouse button inputs.
        /// </summary>
        public MouseButton MouseButtons { get; private set; }

        /// <summary>
        /// The current scroll movement as a result of the player using the scroll wheel.
        /// </summary>
        public Vector2 MouseScroll { get; private set; }

        protected bool _keyboardHasFocus;
        /// <summary>
        /// If true, the browser should use keyboard events.  (Always false if enableInput is false.)
        /// </summary>
        public bool KeyboardHasFocus { get { return _keyboardHasFocus && enableInput; } }

        /// <summary>
        /// A List of keyboard events (from UGUI's Event) to be sent to the browser. May be empty.
        /// </summary>
        /// <remarks>Not all events will have all data so you'll need to check the actual event type.</remarks>
        public List<Event> KeyEvents { get { return keyEventsLast; } }

        /// <summary>
        /// You should set this when the current mouse cursor changes. If null, a default cursor should be used.
        /// </summary>
        public BrowserCursor BrowserCursor { get; private set; }

        /// <summary>
        /// Input-related settings.
        /// </summary>
        public BrowserInputSettings InputSettings { get; private set; }
        #endregion


        /// <summary>
        /// Called when the mouse starts hovering over the browser.
        /// </summary>
        public event Action EnterSocratesWeb;

        /// <summary>
        /// Called when the mouse stops hovering over the browser.
        /// </summary>
        public event Action ExitSocratesWeb;

        /// <summary>
        /// Double buffer: OnGUI appends to keyEvents while the browser reads keyEventsLast (via
        /// KeyEvents). InputUpdate swaps them, so each batch is handed over whole.
        /// </summary>
        protected List<Event> keyEvents = new List<Event>() ;
        protected List<Event> keyEventsLast = new List<Event>() ;


        protected void Awake()
        {                      
            BrowserCursor = new BrowserCursor();
            InputSettings = new BrowserInputSettings();

            browser = GetComponent<Browser>();
            myImage = GetComponent<RawImage>();

            //Connect browser's output to our render texture
            browser.afterResize += UpdateTexture;

            //Make the browser use us for UI handling
            browser.UIHandler = this;
            //stop drawing the wrong cursor img
            BrowserCursor.cursorChange += (() =>
            {
                SetCursor(BrowserCursor);
            });

            rTransform = GetComponent<RectTransform>();
            // Takes whichever BaseRaycaster is found first in the scene. InputUpdate uses its
            // eventCamera whenever the mouse has focus, so one must exist by then.
            raycaster = UnityEngine.Object.FindObjectOfType<BaseRaycaster>();
        }

        
        protected void OnEnable()
        {
            // The loop ends once the component is disabled. Re-enabling starts a new coroutine
            // whose currentSize is empty again, so it resizes on its first frame.
            StartCoroutine(WatchResize());//lanza permanentemente esta coroutine
        }

        IEnumerator WatchResize()
        {
            // Zero size never equals a checked size, which is always positive, so the first pass
            // always calls Resize.
            Rect currentSize = new Rect();
            while (enabled)
            {
                Rect newSize = rTransform.rect;
                // A rect with no area yet, such as before layout, falls back to 512x512 so the
                // browser is never resized to zero or less.
                if (newSize.size.x <= 0 || newSize.size.y <= 0)
                    newSize.size = new Vector2(512, 512);
                if (newSize.size != currentSize.size)
                {
                    // Casting truncates, so 300.7 becomes 300. The check compares float sizes, so
                    // a fractional change still calls Resize with the same integers.
                    browser.Resize((int)newSize.size.x, (int)newSize.size.y);
                    currentSize = newSize;
                }
                yield return null;//return null indica que la corutina continúa en el siguiente frame
            }
        }

        //every time the browser sends a texture, update it on our Texture
        protected void UpdateTexture(Texture2D texture)
        {
            myImage.texture = texture;
            // Shows the whole texture with no cropping or offset.
            myImage.uvRect = new Rect(0, 0, 1, 1);

            
        }

        /// <summary>
        /// This method should be called fairly early on (before the browser's UpdateInput methods.)
        /// </summary>
        public virtual void InputUpdate()
        {
            //switch the event buffer
            var previousBuffer = keyEvents;
            // After the swap, keyEventsLast holds what OnGUI collected since the previous call.
            // Clearing must come after the swap, or those events would be lost.
            keyEvents = keyEventsLast;
            keyEventsLast = previousBuffer;

            keyEvents.Clear();


            // Position, buttons and scroll only refresh while hovered, and keep their last values
            // after the pointer leaves.
            if (MouseHasFocus)
            {
                //Update mouse position
                Vector2 newMousePosition;

                //we need this because when rt is fitted to the screen, screenPointToLocalPos doesn't work (local is same as global)
                RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform,
                    Input.mousePosition, raycaster.eventCamera, out newMousePosition);

                // Turns the local point into 0..1 across the rect, assuming a centred pivot. On a
                // 400-wide rect, local x -200 gives 0, 0 gives 0.5 and 200 gives 1; points outside
                // fall below 0 or above 1. y runs 0 at the bottom to 1 at the top.
                newMousePosition.x = newMousePosition.x / rTransform.rect.width + 0.5f;
                newMousePosition.y = newMousePosition.y / rTransform.rect.height + 0.5f;

                MousePosition = newMousePosition;


                //Update buttons
                var butts = (MouseButton)0;
                // Flags are OR-ed, so several buttons can be reported down at once.
                if (Input.GetMouseButton(0)) butts |= MouseButton.Left;
                if (Input.GetMouseButton(1)) butts |= MouseButton.Right;
                if (Input.GetMouseButton(2)) butts |= MouseButton.Middle;

                MouseButtons = butts;
                MouseScroll = Input.mouseScrollDelta;
            }

            //keyup only sends a unicode value on mac, we need to force this by ourselves for control and shift (yah, this sucks)
            if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
            {
                //add the keypresses
                keyEventsLast.Insert(0, new Event { type = EventType.KeyDown, keyCode = KeyCode.LeftShift });
            }
            // Both shift keys are reported as LeftShift. The down event is inserted first and the
            // up event appended last in the batch just handed over, so shift brackets the other
            // keys of that frame.
            if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
            {
                keyEventsLast.Add(new Event { type = EventType.KeyUp, keyCode = KeyCode.LeftShift });
            }
        }

        public void OnGUI()
        {
            //you MUST use OnGUI to get key events that don't result in key repeats
            //BUG: key events don't have modifiers so you don't know if you should be in capital case mode...
            //Still, this is the only way to correctly filter out key repeats vs key presses

            Event e = Event.current;

            // Only KeyDown and KeyUp are queued. A copy is stored so the queued event does not
            // depend on Event.current after this call.
            bool isKeyEvent = (e.type == EventType.KeyDown || e.type == EventType.KeyUp);
            
            if (!isKeyEvent)
                return;

            keyEvents.Add(new Event(e));
        }

        //just sets the cursor to the browser cursors
        protected virtual void SetCursor(BrowserCursor newCursor)
        {
            // While the mouse is outside, cursor changes from the page are ignored. null still
            // passes, so leaving can reset to the default cursor.
            if (!_mouseHasFocus && newCursor != null)
                return;

            if (newCursor == null)
            {
                Cursor.visible = true;
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                return;
            }

            //we gots a cursor
            if (newCursor.Texture != null)
            {
                Cursor.visible = true;
                Cursor.SetCursor(newCursor.Texture, newCursor.Hotspot, CursorMode.Auto);
                return;
            }//not really a good text-style cursor
            else
            {//if no cursor found, force a invisible reset
                Cursor.visible = false;
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }
        #region IKeyboardHandler implementation


        public void OnSelect(BaseEventData eventData)
        {
            // Keyboard focus follows UGUI selection. OnPointerDown selects this object, so
            // clicking the browser gives it the keyboard.
            _keyboardHasFocus = true;
        }

        public void OnDeselect(BaseEventData eventData)
        {
            _keyboardHasFocus = false;
        }

        #endregion


        #region IPointerEnterHandler implementation

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Focus must be set before SetCursor, because SetCursor drops a non-null cursor while
            // _mouseHasFocus is false.
            _mouseHasFocus = true;
            SetCursor(BrowserCursor);

            if (EnterSocratesWeb != null)
                EnterSocratesWeb();
        }

        #endregion


        #region IPointerExitHandler implementation

        public void OnPointerExit(PointerEventData eventData)
        {
            _mouseHasFocus = false;
            SetCursor(null);

            if (ExitSocratesWeb != null)
                ExitSocratesWeb();
        }

        #endregion

        public void OnPointerDown(PointerEventData eventData)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.gameObject);

            CheckHtmlCode();
        }

        public void CheckHtmlCode()
        {
            // EvalJS is asynchronous, so CheckDownloadCode runs when the result arrives, not
            // during the click.
            browser.EvalJS("document.body.outerHTML", "scripted command").Then(v =>
            {
                var html = (string)v;

                CheckDownloadCode(html);
            });//evalJS
        }

        /// <summary>
        /// For each of three div ids, the URL is the text between the first '&gt;' after the id and
        /// the next "&lt;/div&gt;". It is empty when the div or its closing tag is absent. Example:
        /// `&lt;div id="download-replay" class="x"&gt;a.zip&lt;/div&gt;` gives "a.zip". With no
        /// '&gt;' in that span, IndexOf gives -1, +1 makes 0, and the whole span is used.
        /// </summary>
        void CheckDownloadCode(string html)
        {
            var htmlKey = "<div id=\"automatic-download\"";
            var htmlKey2 = "<div id=\"download-telemetry\"";
            var htmlKey3 = "<div id=\"download-replay\"";

            // The match is literal: the id must appear exactly as written, with double quotes.
            int startAutomaticDownload = html.IndexOf(htmlKey);
            if (startAutomaticDownload >= 0)
            {
                startAutomaticDownload += htmlKey.Length;//saltarme el la key "<div id=\"automatic-download\""
                int divEndIndex = html.IndexOf("</div>", startAutomaticDownload);
                if (divEndIndex >= 0)
                {
                    string url = html.Substring(startAutomaticDownload, divEndIndex - startAutomaticDownload);
                    startAutomaticDownload = url.IndexOf(">");
                    startAutomaticDownload++;

                    autoDownloadUrl = url.Substring(startAutomaticDownload, url.Length - startAutomaticDownload);
                }
                else
                {
                    autoDownloadUrl = string.Empty;
                }
            }
            else
            {
                autoDownloadUrl = string.Empty;
            }

            #region AutomaticDwnl
            int startDownload = html.IndexOf(htmlKey2);
            if (startDownload >= 0)
            {
                startDownload += htmlKey2.Length;//saltarme el la key "<div id=\"download-telemetry\""
                int divEndIndex = html.IndexOf("</div>", startDownload);
                if (divEndIndex >= 0)
                {
                    string URL = html.Substring(startDownload, divEndIndex - startDownload);
                    startDownload = URL.IndexOf(">");
                    startDownload++;

                    downloadTelemetryUrl = URL.Substring(startDownload, URL.Length - startDownload);
                }
                else
                {
                    downloadTelemetryUrl = string.Empty;
                }
            }
            else
            {
                downloadTelemetryUrl = string.Empty;
            }
            #endregion

            #region Prosim3
            int startDownloadConvert = html.IndexOf(htmlKey3);
            if (startDownloadConvert >= 0)
            {
                startDownloadConvert += htmlKey3.Length;//saltarme el la key "<div id=\"download-replay\""
                int divEndIndex = html.IndexOf("</div>", startDownloadConvert);

                if (divEndIndex >= 0)
                {
                    string URL = html.Substring(startDownloadConvert, divEndIndex - startDownloadConvert);
                    startDownloadConvert = URL.IndexOf(">");
                    startDownloadConvert++;

                    downloadReplayUrl = URL.Substring(startDownloadConvert, URL.Length - startDownloadConvert);

                }
                else
                {
                    downloadReplayUrl = string.Empty;
                }

            }
            else
            {
                downloadReplayUrl = string.Empty;
            }
            #endregion

            // All three values are passed on every scan, with empty strings for divs not found.
            downloadsPopup.ShowDownloadButtons(downloadTelemetryUrl, downloadReplayUrl, autoDownloadUrl);
        }
    }
}
