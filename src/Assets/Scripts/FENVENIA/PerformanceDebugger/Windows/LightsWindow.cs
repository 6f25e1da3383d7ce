using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The scene's lights: each can be switched off and its intensity changed; its type and shadows are shown.
	/// </summary>
	public class LightsWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 300);
		}

		protected override void PrintWindow()
		{
			var lights = FindObjectsOfType<Light>();
			GUILayout.Label(string.Format("Lights: {0}", lights.Length));
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var light in lights)
			{
				GUILayout.BeginVertical(GUI.skin.box);
				light.enabled = GUILayout.Toggle(light.enabled, string.Format("{0} ({1}, shadows {2})", light.name, light.type, light.shadows));
				light.intensity = PrintFloat("Intensity", light.intensity, 1f, true);
				GUILayout.EndVertical();
			}
			GUILayout.EndScrollView();
		}
	}
}
