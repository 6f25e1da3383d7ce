using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The scene's cameras: each can be switched off, and its depth, field of view and clip planes are shown.
	/// </summary>
	public class CamerasWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		protected override Vector2 WindowSize()
		{
			return new Vector2(300, 300);
		}

		protected override void PrintWindow()
		{
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var camera in FindObjectsOfType<Camera>())
			{
				GUILayout.BeginVertical(GUI.skin.box);
				camera.enabled = GUILayout.Toggle(camera.enabled, camera.name);
				GUILayout.Label(string.Format("Depth: {0}  FOV: {1}", camera.depth, camera.fieldOfView));
				GUILayout.Label(string.Format("Clip: {0} - {1}", camera.nearClipPlane, camera.farClipPlane));
				GUILayout.EndVertical();
			}
			GUILayout.EndScrollView();
		}
	}
}
