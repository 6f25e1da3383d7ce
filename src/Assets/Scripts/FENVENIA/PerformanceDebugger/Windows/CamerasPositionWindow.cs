using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The position and rotation of each of the scene's cameras, which can be moved from here.
	/// </summary>
	public class CamerasPositionWindow : BaseWindow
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
				var cameraTransform = camera.transform;
				cameraTransform.localPosition = PrintVector3(camera.name + " position", cameraTransform.localPosition, 1f);
				cameraTransform.localEulerAngles = PrintVector3(camera.name + " rotation", cameraTransform.localEulerAngles, 5f);
			}
			GUILayout.EndScrollView();
		}
	}
}
