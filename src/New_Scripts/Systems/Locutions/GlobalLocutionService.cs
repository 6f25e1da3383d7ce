/*
 * Speaks localized text through the RTVoice Speaker and caches each entry by alias.
 * GlobalInitialization must run first: it clears the cache, subscribes to speech completion, picks
 * a voice for the configured language, reads the speaking rate, then signals readiness. Speak
 * loads any missing entry from the localization service before speaking. OnSpeaked fires both when
 * speech completes and when Stop silences it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Crosstales.RTVoice;
using Crosstales.RTVoice.Model;

namespace TellaDor.Services.Locutions
{
	public class GlobalLocutionService : MonoBehaviour, IGlobalLocutionService, IGlobalService, IService
	{
		[Inject]
		private TellaDor.Configuration.IConfiguration configuration;

		[Inject]
		private ILocalizationService localizationService;

		private readonly Dictionary<string, Locution> locutions = new Dictionary<string, Locution>();

		private float LocutionRate;

		public Voice LoadedVoice { get; private set; }

		public event Action OnSpeaked;

		public event ServiceReady OnServiceReady;

		public event ServiceInitializationFailed OnServiceFailed;

		public bool IsSpeaking => Speaker.isSpeaking;

		public string ServiceName => GetType().ToString();

		public bool IsServiceReady { get; private set; }

		public void GlobalInitialization()
		{
			locutions.Clear();
			Speaker.OnSpeakComplete += OnSpeak;
			SetLanguague(configuration.Language);
			LocutionRate = configuration.ProductModel.LocutionRate;
			IsServiceReady = true;
			this.OnServiceReady?.Invoke(this);
		}

		~GlobalLocutionService()
		{
			Speaker.OnSpeakComplete -= OnSpeak;
		}

		public void LoadLocution(string locutionId)
		{
			LoadLocution(LoadLocutionFromLocalization(locutionId));
		}

		public void LoadLocution(Locution locution)
		{
			// An entry with null or empty text is rebuilt from the localization string for its
			// alias, so it is never cached blank.
			if (string.IsNullOrEmpty(locution.Text))
			{
				locution = LoadLocutionFromLocalization(locution.Alias);
			}
			// Indexer assignment replaces any cached entry with the same alias instead of throwing
			// on duplicates.
			locutions[locution.Alias] = locution;
		}

		private Locution LoadLocutionFromLocalization(string locutionId)
		{
			return new Locution(locutionId, localizationService.Get(locutionId));
		}

		public void Speak(string locutionId)
		{
			if (!IsLocutionLoaded(locutionId))
			{
				LoadLocution(locutionId);
			}
			Speaker.Speak(locutions[locutionId].Text, null, LoadedVoice, true, LocutionRate, 1f, 1f, "");
		}

		public void Speak(Locution locution)
		{
			// Loading first means the given text overwrites whatever was cached under that alias.
			LoadLocution(locution);
			Speak(locution.Alias);
		}

		private void OnSpeak(Wrapper wrapper)
		{
			InvokeCallback();
		}

		private bool IsLocutionLoaded(string locutionId)
		{
			return locutions.ContainsKey(locutionId);
		}

		public void Stop()
		{
			Speaker.Silence();
			// Raised even when nothing was speaking, so listeners get the same signal as a
			// finished speech.
			InvokeCallback();
		}

		public void SetLanguague(string languague)
		{
			// Case-insensitive substring test on the culture, so "en" matches "en-US"; if no voice
			// matches, the previous LoadedVoice stays.
			IEnumerable<Voice> enumerable = Speaker.Voices.Where((Voice v) => v.Culture.ToLowerInvariant().Contains(languague.ToLowerInvariant()));
			if (enumerable.Any<Voice>())
			{
				LoadedVoice = enumerable.ElementAt(0);
			}
		}

		private void InvokeCallback()
		{
			this.OnSpeaked?.Invoke();
		}

		public void SetLocutionRate(float locutionRate)
		{
			LocutionRate = locutionRate;
		}
	}
}
