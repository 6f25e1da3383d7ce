using TellaDor.Services.Locutions;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// Plays a locution by its id through the locution service, stops it, and counts the locutions spoken.
	/// </summary>
	public class LocutionWindow : BaseWindow
	{
		[Inject]
		private IGlobalLocutionService locutionService;

		private string locutionId = string.Empty;
		private int spoken;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 120);
		}

		protected override void DoStart()
		{
			locutionService.OnSpeaked += OnSpeaked;
		}

		protected override void DoEnd()
		{
			locutionService.OnSpeaked -= OnSpeaked;
		}

		private void OnSpeaked()
		{
			spoken++;
		}

		protected override void PrintWindow()
		{
			locutionId = GUILayout.TextField(locutionId);
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Speak")) locutionService.Speak(locutionId);
			if (GUILayout.Button("Stop")) locutionService.Stop();
			GUILayout.EndHorizontal();
			GUILayout.Label(string.Format("Spoken: {0}", spoken));
		}
	}
}
