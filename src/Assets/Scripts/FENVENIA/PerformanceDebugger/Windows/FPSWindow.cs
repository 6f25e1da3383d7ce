using CodeStage.AdvancedFPSCounter;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The frame rate measured by the debugger's FPS counter: over its last interval and on average.
	/// </summary>
	public class FPSWindow : BaseWindow
	{
		private AFPSCounter counter;

		protected override Vector2 WindowSize()
		{
			return new Vector2(150, 90);
		}

		protected override void DoStart()
		{
			counter = GetComponentInParent<PerformanceDebuggerManager>().afps;
		}

		protected override void PrintWindow()
		{
			GUILayout.Label(string.Format("FPS: {0}", counter.fpsCounter.LastValue));
			GUILayout.Label(string.Format("Average: {0}", counter.fpsCounter.LastAverageValue));
			GUILayout.Label(string.Format("Frame: {0:0.0} ms", Time.unscaledDeltaTime * 1000f));
		}
	}
}
