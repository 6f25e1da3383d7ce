using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The quality level, with a button for each one, and the settings that weigh most on the frame rate.
	/// </summary>
	public class QualitySettingsWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 350);
		}

		protected override void PrintWindow()
		{
			var names = QualitySettings.names;
			GUILayout.Label("Level: " + names[QualitySettings.GetQualityLevel()]);
			for (int i = 0; i < names.Length; i++)
			{
				if (GUILayout.Button(names[i]))
				{
					QualitySettings.SetQualityLevel(i);
				}
			}

			QualitySettings.shadowDistance = PrintFloat("Shadow distance", QualitySettings.shadowDistance, 50f, true);
			GUILayout.Label(string.Format("Shadows: {0} ({1})", QualitySettings.shadows, QualitySettings.shadowResolution));
			GUILayout.Label(string.Format("VSync: {0}  AA: {1}", QualitySettings.vSyncCount, QualitySettings.antiAliasing));
			GUILayout.Label(string.Format("Pixel lights: {0}", QualitySettings.pixelLightCount));
		}
	}
}
