using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The rearview mirrors of the exercise's vehicle: each side switched on or off, and each mirror's camera.
	/// </summary>
	public class RearviewsWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		// A scene service: there is none when the window is opened outside an exercise.
		[InjectOptional]
		private IRearviewService rearviewService;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 250);
		}

		protected override void PrintWindow()
		{
			if (rearviewService == null)
			{
				GUILayout.Label("No rearview service in this scene");
				return;
			}

			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Left on")) rearviewService.SwitchLeftRearviews(true);
			if (GUILayout.Button("Left off")) rearviewService.SwitchLeftRearviews(false);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Right on")) rearviewService.SwitchRightRearviews(true);
			if (GUILayout.Button("Right off")) rearviewService.SwitchRightRearviews(false);
			GUILayout.EndHorizontal();

			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var camera in rearviewService.GetRearviewCameras())
			{
				camera.enabled = GUILayout.Toggle(camera.enabled, camera.name);
			}
			GUILayout.EndScrollView();
		}
	}
}
