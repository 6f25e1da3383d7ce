using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The exercise's environment: daytime, weather, intensity and wind, with buttons to step through them.
	/// </summary>
	public class EnvironmentWindow : BaseWindow
	{
		// A scene service: there is none when the window is opened outside an exercise.
		[InjectOptional]
		private IEnvironmentService environmentService;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 220);
		}

		protected override void PrintWindow()
		{
			if (environmentService == null || environmentService.EnvironmentConfig == null)
			{
				GUILayout.Label("No environment in this scene");
				return;
			}

			var config = environmentService.EnvironmentConfig;
			GUILayout.Label("Daytime: " + config.CurrentDaytime);
			GUILayout.Label("Weather: " + config.CurrentWeather);
			GUILayout.Label("Intensity: " + config.CurrentIntensity);
			GUILayout.Label(string.Format("Wind: {0} {1}", config.CurrentIntensityWind, config.CurrentDirectionWind));
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Next daytime")) environmentService.NextDaytime();
			if (GUILayout.Button("Next weather")) environmentService.NextWeather();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Intensity -")) environmentService.DownIntensity();
			if (GUILayout.Button("Intensity +")) environmentService.UpIntensity();
			GUILayout.EndHorizontal();
		}
	}
}
