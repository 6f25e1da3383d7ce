using System;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The memory the simulator's managed heap uses, out of the machine's, and a button to free what is unused.
	/// </summary>
	public class MemoryWindow : BaseWindow
	{
		private const float Megabyte = 1024f * 1024f;

		protected override Vector2 WindowSize()
		{
			return new Vector2(220, 120);
		}

		protected override void PrintWindow()
		{
			GUILayout.Label(string.Format("Managed heap: {0:0.0} MB", GC.GetTotalMemory(false) / Megabyte));
			GUILayout.Label(string.Format("System memory: {0} MB", SystemInfo.systemMemorySize));
			if (GUILayout.Button("Unload unused"))
			{
				Resources.UnloadUnusedAssets();
				GC.Collect();
			}
		}
	}
}
