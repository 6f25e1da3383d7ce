using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The scene's render settings: fog and ambient light.
	/// </summary>
	public class RenderSettingsWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 200);
		}

		protected override void PrintWindow()
		{
			RenderSettings.fog = GUILayout.Toggle(RenderSettings.fog, "Fog");
			GUILayout.Label("Fog mode: " + RenderSettings.fogMode);
			RenderSettings.fogDensity = PrintFloat("Fog density", RenderSettings.fogDensity, 0.01f, true);
			RenderSettings.ambientIntensity = PrintFloat("Ambient", RenderSettings.ambientIntensity, 0.5f, true);
			RenderSettings.reflectionIntensity = PrintFloat("Reflections", RenderSettings.reflectionIntensity, 0.5f, true);
		}
	}
}
