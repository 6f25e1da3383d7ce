/*
 * Base for the IMGUI debug windows. Each subclass supplies a size and its contents, and this class
 * draws a draggable, collapsible window with an options panel for tinting its background. Start
 * calls the DoStart hook before it reads WindowSize, then opens the window at full size. OnGUI
 * draws the main window, then the options window below it if shown, then the DoOnGUI hook. Awake
 * keeps the object alive across scene loads. PrintFloat and PrintVector3 let subclasses edit
 * numbers with a slider and a text field.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{

	public abstract class BaseWindow : MonoBehaviour
	{

		/// <summary>
		/// Used as the GUI window id, while the options window uses this value plus 99. With window
		/// ids from 1 to 38, the options ids 100 to 137 do not overlap them.
		/// </summary>
		public int windowIndex;
		public const string OpenSymbol = "▼";
		public const string ClosedSymbol = "▶";
		public const int FoldoutSize = 25;
		public const int SetSize = 30;

		/// <summary>
		/// GUI.Window writes the dragged position back here every frame, and the saved layout
		/// stores this rect.
		/// </summary>
		public Rect windowPosition = new Rect(20, 20, 120, 50);
		public Rect optionPosition = new Rect(20, 20, 120, 50);

		private readonly Vector2 ClosedWindowSize = new Vector2(50, 50);
		private readonly Rect OpenCloseButtonRect = new Rect(6.95f, 1.88f, 20, 15);
		private Vector2 optionsSize = new Vector2(110, 45);
		private Rect optionsButtonRect = new Rect(6.95f, 1.88f, 20, 15);
		private float optionsOffset = 10f;
		private readonly string OptionsSymbol = "⦿";

		public Color currentColor = Color.white;

		private bool isOpen = true;
		private bool showOptions;

		protected abstract Vector2 WindowSize();

		protected virtual string WindowName()
		{
			return GetType()
				.Name
				.Replace("Window", "");
		}

		protected abstract void PrintWindow();

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		private void Start()
		{
			DoStart();
			// Places the options button at the right edge. For a 250-wide window, x = 250 - (20 +
			// 10) = 220. The options panel is made at least as wide as the window.
			optionsButtonRect.x =  WindowSize().x - (optionsButtonRect.width + optionsOffset);
			optionsSize.x = optionsSize.x > WindowSize().x ? optionsSize.x : WindowSize().x;
			Open();
		}

		protected virtual void DoStart() { }

		private void OnDestroy()
		{
			DoEnd();
		}

		protected virtual void DoEnd() { }

		private void OnGUI()
		{
			GUI.backgroundColor = currentColor;
			// GUI.Window returns the rect after any drag, so assigning it back keeps the window
			// where it was dropped.
			windowPosition = GUI.Window(windowIndex, windowPosition, WindowFunc, WindowName());
			if (showOptions)
			{
				UpdateOptionsPosition();
				PrintOptionsWindow();
			}
			DoOnGUI();
			// Resetting the colour keeps the tint from spreading to GUI drawn later in the frame.
			GUI.backgroundColor = Color.white;
		}

		private void WindowFunc(int windowID)
		{
			PrintHeader();

			if (isOpen)
			{
				PrintWindow();
			}

			if (GUI.Button(optionsButtonRect, OptionsSymbol))
			{
				SwapOptions();
			}

			// Makes the whole window a drag handle.
			GUI.DragWindow();
		}

		private void PrintHeader()
		{
			if (GUI.Button(OpenCloseButtonRect, isOpen ? OpenSymbol : ClosedSymbol))
			{
				SwapOpened();
			}
		}

		private void SwapOpened()
		{
			if (isOpen)
			{
				Close();
				return;
			}

			Open();
		}

		private void Open()
		{
			isOpen = true;
			windowPosition.width = WindowSize().x;
			windowPosition.height = WindowSize().y;
		}

		/// <summary>
		/// Only the height shrinks to the closed size, and the width is kept. The options panel is
		/// hidden along with the contents.
		/// </summary>
		private void Close()
		{
			isOpen = false;
			windowPosition.width = windowPosition.width;
			windowPosition.height = ClosedWindowSize.y;
			HideOptions();
		}

		private void SwapOptions()
		{
			if (showOptions)
			{
				HideOptions();
				return;
			}

			ShowOptions();
		}

		private void ShowOptions()
		{
			showOptions = true;
			optionPosition = new Rect(windowPosition.x, windowPosition.y + windowPosition.height,
				optionsSize.x, optionsSize.y);
		}

		/// <summary>
		/// Runs every frame the options are shown, so the panel follows the main window's
		/// bottom-left corner while it is dragged.
		/// </summary>
		private void UpdateOptionsPosition()
		{
			optionPosition.x = windowPosition.x;
			optionPosition.y = windowPosition.y + windowPosition.height;
		}

		private void HideOptions()
		{
			showOptions = false;
		}

		private void PrintOptionsWindow()
		{
			optionPosition = GUILayout.Window(windowIndex + 99, optionPosition, ColorWindow, "Options");
		}

		/// <summary>
		/// Only red, green and blue have sliders, and alpha keeps its current value.
		/// </summary>
		private void ColorWindow(int id)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("R: ");
			currentColor.r = GUILayout.HorizontalSlider(currentColor.r, 0, 1);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("G: ");
			currentColor.g = GUILayout.HorizontalSlider(currentColor.g, 0, 1);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("B: ");
			currentColor.b = GUILayout.HorizontalSlider(currentColor.b, 0, 1);
			GUILayout.EndHorizontal();
		}

		protected Vector3 PrintVector3(string label, Vector3 value, float step)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(label);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			value.x = PrintFloat("", value.x, step);
			value.y = PrintFloat("", value.y, step);
			value.z = PrintFloat("", value.z, step);
			GUILayout.EndHorizontal();

			return value;
		}

		/// <summary>
		/// The slider range is centred on the current value, so one drag moves the value at most
		/// step away: a value of 5 with step 1 spans 4 to 6. Text that parses as an
		/// invariant-culture float then overrides the slider result. Text that does not parse is
		/// ignored, and the field shows the value again on the next frame.
		/// </summary>
		protected float PrintFloat(string label, float value, float step, bool newLine = false)
		{
			if (newLine)
			{
				GUILayout.BeginHorizontal();
			}

			if (!string.IsNullOrEmpty(label))
			{
				GUILayout.Label(label);
			}

			value = (float) GUILayout.HorizontalSlider(value, (value - step), (value + step));
			float parsed;
			if (float.TryParse(GUILayout.TextField(value.ToString(CultureInfo.InvariantCulture)),
				NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
			{
				value = parsed;
			}

			if (newLine)
			{
				GUILayout.EndHorizontal();
			}

			return value;
		}

		protected virtual void DoOnGUI() { }

		/// <summary>
		/// Windows that save their state override this, and PerformanceDebuggerManager.Save calls
		/// it for an open window.
		/// </summary>
		public virtual void DoSave(string fileName) { }

	}

}
