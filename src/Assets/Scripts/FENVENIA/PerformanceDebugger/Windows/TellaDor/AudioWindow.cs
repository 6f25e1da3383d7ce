/*
 * Debug window for audio. It shows Unity's speaker mode with buttons to change it, the audio
 * service's current bank, a list of audio managers, test event buttons and an editable wiper
 * duration. The manager list is refreshed only when Find Managers is pressed. The wiper manager is
 * searched for on each frame until one is found. While the window exists, it also reacts to audio
 * device changes.
 */
using System.Collections.Generic;
using System.Globalization;
using CTN;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class AudioWindow : BaseWindow
	{

		private List<BaseAudioManager> managers = new List<BaseAudioManager>();
		private Vector2 scroll = Vector2.zero;
		/// <summary>
		/// Injected by PerformanceDebuggerManager when it creates the window. The bank label and
		/// the sound buttons depend on it.
		/// </summary>
		[Inject] private IGlobalAudioService audioService;
		private WipersAudioManager wipersManager;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 800);
		}

		/// <summary>
		/// Ensures this object has a Wwise listener for the test sounds. The listener is removed
		/// again when the scene already has another one, and the count includes the one just added.
		/// </summary>
		protected override void DoStart()
		{
			AudioSettings.OnAudioConfigurationChanged += OnAudioConfigurationChanged;
			gameObject.GetOrAddComponent<AkAudioListener>();
			if (FindObjectsOfType<AkAudioListener>().Length > 1 && GetComponent<AkAudioListener>() != null)
			{
				Destroy(GetComponent<AkAudioListener>());
			}
		}

		protected override void PrintWindow()
		{
			PrintSpeakerMode();
			PrintCurrentBank();
			PrintManagers();
			PrintWiperManager();
		}

		private void PrintWiperManager()
		{
			// While no wiper manager is found, the search repeats each frame and nothing is drawn
			// for it.
			if (wipersManager == null)
			{
				wipersManager = FindObjectOfType<WipersAudioManager>();
				return;
			}

			GUILayout.BeginHorizontal();
			GUILayout.Label($"Wiper Duration: ");
			// Text that does not parse leaves the current duration unchanged.
			if (float.TryParse(GUILayout.TextField(wipersManager.duration.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var duration))
			{
				wipersManager.duration = duration;
			}
			GUILayout.EndHorizontal();
		}

		private void PrintManagers()
		{
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var manager in managers)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(manager.GetType().Name);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Find Managers"))
			{
				FindAudioManagers();
			}
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();

			if (GUILayout.Button("Play Sound"))
			{
				// Both buttons post audio events on this object; stopping is a separate event, not
				// a stop call.
				audioService.PlayEvent(AudioConstants.Event.Test_On, gameObject);
			}
			if (GUILayout.Button("Stop Sound"))
			{
				audioService.PlayEvent(AudioConstants.Event.Test_Off, gameObject);
			}
			GUILayout.EndHorizontal();
		}

		private void FindAudioManagers()
		{
			managers.Clear();
			managers.AddRange(FindObjectsOfType<BaseAudioManager>());
		}

		private void PrintCurrentBank()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"Current Bank: {audioService.CurrentAudioBank()}");
			GUILayout.EndHorizontal();
		}

		private static void PrintSpeakerMode()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Speaker mode");
			GUILayout.EndHorizontal();
			var audioConfiguration = AudioSettings.GetConfiguration();
			// The active mode's button is green. The previous background colour is restored after
			// each button so the tint does not carry over.
			foreach (var speakerMode in EnumUtils.GetValues<AudioSpeakerMode>())
			{
				GUILayout.BeginHorizontal();
				var color = GUI.backgroundColor;
				if (audioConfiguration.speakerMode == speakerMode)
				{
					GUI.backgroundColor = Color.green;
				}
				if (GUILayout.Button(speakerMode.ToString()))
				{
					audioConfiguration.speakerMode = speakerMode;
					// Reinitialises Unity's audio system with the chosen speaker mode.
					AudioSettings.Reset(audioConfiguration);
				}
				GUI.backgroundColor = color;
				GUILayout.EndHorizontal();
			}
		}

		/// <summary>
		/// Only on a device change is the DSP buffer size set to 64 and the audio system reset with
		/// it.
		/// </summary>
		private void OnAudioConfigurationChanged(bool deviceWasChanged)
		{
			if (deviceWasChanged)
			{
				var config = AudioSettings.GetConfiguration();
				config.dspBufferSize = 64;
				AudioSettings.Reset(config);
			}
		}

	}

}
