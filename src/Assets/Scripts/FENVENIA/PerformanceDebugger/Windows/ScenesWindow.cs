using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The scenes loaded now, the active one marked.
	/// </summary>
	public class ScenesWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 200);
		}

		protected override void PrintWindow()
		{
			var active = SceneManager.GetActiveScene();
			GUILayout.Label(string.Format("Scenes: {0}", SceneManager.sceneCount));
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				var scene = SceneManager.GetSceneAt(i);
				GUILayout.Label(string.Format("{0}{1}{2}", scene.name, scene.name == active.name ? " (active)" : "", scene.isLoaded ? "" : " (loading)"));
			}
		}
	}
}
