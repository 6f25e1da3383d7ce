using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The position, rotation and field of view of each rearview mirror's camera, which can be adjusted from here.
	/// </summary>
	public class RearviewPositionsWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		// A scene service: there is none when the window is opened outside an exercise.
		[InjectOptional]
		private IRearviewService rearviewService;

		protected override Vector2 WindowSize()
		{
			return new Vector2(300, 300);
		}

		protected override void PrintWindow()
		{
			if (rearviewService == null)
			{
				GUILayout.Label("No rearview service in this scene");
				return;
			}

			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var camera in rearviewService.GetRearviewCameras())
			{
				var cameraTransform = camera.transform;
				cameraTransform.localPosition = PrintVector3(camera.name + " position", cameraTransform.localPosition, 0.1f);
				cameraTransform.localEulerAngles = PrintVector3(camera.name + " rotation", cameraTransform.localEulerAngles, 5f);
				camera.fieldOfView = PrintFloat("FOV", camera.fieldOfView, 5f, true);
			}
			GUILayout.EndScrollView();
		}
	}
}
