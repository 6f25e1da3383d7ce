using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The Babel cockpit board: whether it runs, and the value of each of its signals.
	/// </summary>
	public class BabelWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 400);
		}

		protected override void PrintWindow()
		{
			GUILayout.Label(string.Format("Babel: {0} ({1})", BabelInput.IsActive() ? "active" : "not active", BabelInput.initStatusCode));
			if (GUILayout.Button("Start Babel"))
			{
				BabelInput.InitBabel();
			}

			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var signal in BabelSignal.GetAllSignals())
			{
				GUILayout.Label(string.Format("{0}: {1}", signal.Name, BabelInput.GetRawValue(signal)));
			}
			GUILayout.EndScrollView();
		}
	}
}
