using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The resolution the player renders at and that of each display.
	/// </summary>
	public class ResolutionWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(200, 120);
		}

		protected override void PrintWindow()
		{
			GUILayout.Label(string.Format("Screen: {0}x{1}", Screen.width, Screen.height));
			for (int i = 0; i < Display.displays.Length; i++)
			{
				var display = Display.displays[i];
				GUILayout.Label(string.Format("Display {0}: {1}x{2}{3}", i, display.renderingWidth, display.renderingHeight, display.active ? "" : " (off)"));
			}
		}
	}
}
