using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// What the input service reads now: the actions whose button is held and the axes that are not at rest.
	/// </summary>
	public class InputWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		[Inject]
		private IInputService inputService;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 300);
		}

		protected override void PrintWindow()
		{
			var pressed = inputService.GetActionButtons().Where(inputService.GetButton).ToList();
			GUILayout.Label("Buttons: " + (pressed.Count == 0 ? "none" : string.Join(", ", pressed)));
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var axis in inputService.GetActionAxis())
			{
				var value = inputService.GetAxis(axis);
				if (!Mathf.Approximately(value, 0f))
				{
					GUILayout.Label(string.Format("Axis {0}: {1:0.00}", axis, value));
				}
			}
			GUILayout.EndScrollView();
		}
	}
}
