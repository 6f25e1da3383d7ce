using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// How the debugger is used.
	/// </summary>
	public class HelpWindow : BaseWindow
	{
		private static readonly string[] Lines =
		{
			"Debug_ProfilingWindow (action 219) shows or hides every window.",
			"Click a category, then a window to open it; click it again to close it.",
			OpenSymbol + " / " + ClosedSymbol + " folds a window; ⦿ shows its colour options.",
			"Save keeps the open windows and their places for the next start.",
		};

		protected override Vector2 WindowSize()
		{
			return new Vector2(300, 150);
		}

		protected override void PrintWindow()
		{
			foreach (var line in Lines)
			{
				GUILayout.Label(line);
			}
		}
	}
}
