using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The machine the simulator runs on: system, processor, memory and graphics card.
	/// </summary>
	public class SystemInfoWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(300, 200);
		}

		protected override void PrintWindow()
		{
			GUILayout.Label("Device: " + SystemInfo.deviceName);
			GUILayout.Label("OS: " + SystemInfo.operatingSystem);
			GUILayout.Label(string.Format("CPU: {0} x{1}", SystemInfo.processorType, SystemInfo.processorCount));
			GUILayout.Label(string.Format("Memory: {0} MB", SystemInfo.systemMemorySize));
			GUILayout.Label(string.Format("GPU: {0} ({1} MB)", SystemInfo.graphicsDeviceName, SystemInfo.graphicsMemorySize));
			GUILayout.Label("Graphics API: " + SystemInfo.graphicsDeviceVersion);
		}
	}
}
