/*
 * Turns environment changes from the environment service and from a dust-cloud component into
 * timestamped environment history logs. The constructor stores both sources and the time manager,
 * then calls Init, which attaches one handler per source event. Each handler maps the raised enum
 * value, or enum and enabled flag, to a localization key through a fixed lookup table and passes
 * it to SendEvent together with one of four event ids. SendEvent stamps the log with the current
 * time and raises OnEvent. Dispose detaches the same handlers, so it pairs with Init.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using System.Collections.Generic;

namespace TellaDor.EventLog
{
    public class EnvironmentEventFactory : IEventFactory
    {
        /// <summary>
        /// SendEvent invokes this directly, so subscribers receive each log synchronously while the
        /// source event is being handled.
        /// </summary>
        public event Action<EventHistoryLog> OnEvent;

        private IEnvironmentService environmentService;
        private IEnvironmentComponents environmentComponents;
        private SMKTimeManager _smkTimeManager;

        /// <summary>
        /// Maps each daytime value to its key; a raised value with no entry here makes the indexer
        /// in OnDaytime throw KeyNotFoundException.
        /// </summary>
        private Dictionary<EnvironmentParams.TDaytime, string> daytimeDictionary = new Dictionary<EnvironmentParams.TDaytime, string>()
        {
            {EnvironmentParams.TDaytime.DAY, EnvironmentLocalizationKeys.LOC_DAY },
            {EnvironmentParams.TDaytime.DUSK, EnvironmentLocalizationKeys.LOC_DUSK },
            {EnvironmentParams.TDaytime.NIGHT, EnvironmentLocalizationKeys.LOC_NIGHT },
            {EnvironmentParams.TDaytime.DAWN, EnvironmentLocalizationKeys.LOC_DAWN },
        };
        /// <summary>
        /// Weather values map to keys the same way; the lookup in OnWeather needs every raised
        /// value to be present.
        /// </summary>
        private Dictionary<EnvironmentParams.TWeather, string> weatherDictionary = new Dictionary<EnvironmentParams.TWeather, string>
        {
            {EnvironmentParams.TWeather.SUNNY, EnvironmentLocalizationKeys.LOC_SUNNY },
            {EnvironmentParams.TWeather.CLOUDY, EnvironmentLocalizationKeys.LOC_CLOUDY },
            {EnvironmentParams.TWeather.RAINY, EnvironmentLocalizationKeys.LOC_RAIN },
            {EnvironmentParams.TWeather.ICY, EnvironmentLocalizationKeys.LOC_ICY },
            {EnvironmentParams.TWeather.HAIL, EnvironmentLocalizationKeys.LOC_HAIL },
            {EnvironmentParams.TWeather.SNOW, EnvironmentLocalizationKeys.LOC_SNOW },
        };
        /// <summary>
        /// Keyed by modifier plus enabled flag so one modifier yields separate activation and
        /// deactivation keys; for example (FOG, false) gives LOC_FOGGY_DEACTIVATE. Tuple compares
        /// by its components, so the new tuple built in OnEnvModifier finds the matching entry.
        /// </summary>
        private Dictionary<Tuple<EnvironmentParams.TModifier, bool>, string> envModifierDictionary = new Dictionary<Tuple<EnvironmentParams.TModifier, bool>, string>
        {
            {Tuple.Create(EnvironmentParams.TModifier.AQUAPLANING, true), EnvironmentLocalizationKeys.LOC_AQUAPLANNING },
            {Tuple.Create(EnvironmentParams.TModifier.DEGRADEDASPHALT, true), EnvironmentLocalizationKeys.LOC_DEGRADED_ASPHALT },
            {Tuple.Create(EnvironmentParams.TModifier.FOG, true), EnvironmentLocalizationKeys.LOC_FOGGY },
            {Tuple.Create(EnvironmentParams.TModifier.OIL, true), EnvironmentLocalizationKeys.LOC_OIL },
            {Tuple.Create(EnvironmentParams.TModifier.ICYADHERENCE, true), EnvironmentLocalizationKeys.LOC_ICY_ADHERENCE },
            {Tuple.Create(EnvironmentParams.TModifier.AQUAPLANING, false), EnvironmentLocalizationKeys.LOC_AQUAPLANNING_DEACTIVATE },
            {Tuple.Create(EnvironmentParams.TModifier.DEGRADEDASPHALT, false), EnvironmentLocalizationKeys.LOC_DEGRADED_ASPHALT_DEACTIVATE },
            {Tuple.Create(EnvironmentParams.TModifier.FOG, false), EnvironmentLocalizationKeys.LOC_FOGGY_DEACTIVATE },
            {Tuple.Create(EnvironmentParams.TModifier.OIL, false), EnvironmentLocalizationKeys.LOC_OIL_DEACTIVATE },
            {Tuple.Create(EnvironmentParams.TModifier.ICYADHERENCE, false), EnvironmentLocalizationKeys.LOC_ICY_ADHERENCE_DEACTIVATE }
        };
        /// <summary>
        /// Has no entry for NONE; OnIntensity returns before the lookup for that value.
        /// </summary>
        private Dictionary<EnvironmentParams.TIntensity, string> intensityDictionary = new Dictionary<EnvironmentParams.TIntensity, string>
        {
            {EnvironmentParams.TIntensity.LOW, EnvironmentLocalizationKeys.LOC_LOW },
            {EnvironmentParams.TIntensity.MODERATE, EnvironmentLocalizationKeys.LOC_MODERATE },
            {EnvironmentParams.TIntensity.HIGH, EnvironmentLocalizationKeys.LOC_HIGH }
        };

        /// <summary>
        /// These integers become the id of each EnvironmentHistoryLog through the cast in
        /// SendEvent; dust-cloud changes share ENVIRONMENT_MODIFIER with the other modifiers.
        /// </summary>
        public enum ENVIRONMENT_EVENT_ID
        {
            DAYTIME = 225,
            WEATHER = 226,
            ENVIRONMENT_MODIFIER = 227,
            INTENSITY = 228
        }

        /// <summary>
        /// This factory holds no localization service, so these keys themselves, not resolved text,
        /// are passed into each log.
        /// </summary>
        public static class EnvironmentLocalizationKeys
        {
            public const string LOC_DAWN = "Locution_0134";
            public const string LOC_DAY = "Locution_0133";
            public const string LOC_DUSK = "Locution_0138";
            public const string LOC_NIGHT = "Locution_0140";

            public const string LOC_SUNNY = "Locution_0357";
            public const string LOC_CLOUDY = "Locution_0125";
            public const string LOC_RAIN = "Locution_0314";
            public const string LOC_ICY = "Locution_0167";
            public const string LOC_HAIL = "Locution_0170";
            public const string LOC_SNOW = "Locution_0560";

            public const string LOC_AQUAPLANNING = "Locution_0228";
            public const string LOC_DEGRADED_ASPHALT = "Locution_0230";
            /// <summary>
            /// The dust-cloud pair has no dictionary entry; OnDustCloudEvent chooses between these
            /// two keys directly.
            /// </summary>
            public const string LOC_DUST_CLOUD = "Locution_0745";
            public const string LOC_FOGGY = "Locution_0162";
            public const string LOC_OIL = "Locution_0281";
            public const string LOC_ICY_ADHERENCE = "Locution_1207";
            public const string LOC_AQUAPLANNING_DEACTIVATE = "Locution_1337";
            public const string LOC_DEGRADED_ASPHALT_DEACTIVATE = "Locution_1340";
            public const string LOC_DUST_CLOUD_DEACTIVATE = "Locution_1341";
            public const string LOC_FOGGY_DEACTIVATE = "Locution_1336";
            public const string LOC_OIL_DEACTIVATE = "Locution_1338";
            public const string LOC_ICY_ADHERENCE_DEACTIVATE = "Locution_1342";

            public const string LOC_LOW = "Locution_0549";
            public const string LOC_MODERATE = "Locution_0550";
            public const string LOC_HIGH = "Locution_0551";
        }

        /// <summary>
        /// Subscribes at once through Init, so the environment service and the EnvEvents hierarchy
        /// must already be usable when this is constructed.
        /// </summary>
        public EnvironmentEventFactory(IEnvironmentService environmentService, IEnvironmentComponents environmentComponents, SMKTimeManager smkTimeManager)
        {
            this.environmentService = environmentService;
            this.environmentComponents = environmentComponents;
            _smkTimeManager = smkTimeManager;

            Init();
        }

        /// <summary>
        /// Public, yet the constructor already calls it; a second call would attach every handler
        /// again and each change would then be logged twice.
        /// </summary>
        public void Init()
        {
            environmentService.OnDaytime += OnDaytime;
            environmentService.OnWeather += OnWeather;
            environmentService.OnEnvModifier += OnEnvModifier;
            environmentService.OnIntensity += OnIntensity;

            // A DustCloudEnvironment must exist under EnvEvents, since the result of the lookup is
            // used without a check.
            environmentComponents.EnvEvents.GetComponentInChildren<DustCloudEnvironment>().OnEnvEvent += OnDustCloudEvent;
        }

        private void OnDaytime(EnvironmentParams.TDaytime value)
        {
            SendEvent(ENVIRONMENT_EVENT_ID.DAYTIME, daytimeDictionary[value]);
        }

        private void OnWeather(EnvironmentParams.TWeather value)
        {
            SendEvent(ENVIRONMENT_EVENT_ID.WEATHER, weatherDictionary[value]);
        }
        
        /// <summary>
        /// Builds a fresh tuple from the arguments for the lookup; for example (OIL, true) resolves
        /// to LOC_OIL.
        /// </summary>
        private void OnEnvModifier(EnvironmentParams.TModifier value, bool isenabled)
        {
            SendEvent(ENVIRONMENT_EVENT_ID.ENVIRONMENT_MODIFIER, envModifierDictionary[Tuple.Create(value, isenabled)]);
        }

        private void OnIntensity(EnvironmentParams.TIntensity value)
        {
            // NONE produces no log, and because it is also absent from intensityDictionary, this
            // return keeps the lookup from throwing.
            if (value.Equals(EnvironmentParams.TIntensity.NONE)) return;

            SendEvent(ENVIRONMENT_EVENT_ID.INTENSITY, intensityDictionary[value]);
        }

        /// <summary>
        /// The event argument is not read; only the flag picks the activation or deactivation key.
        /// </summary>
        private void OnDustCloudEvent(IEnvironmentEvent environmentevent, bool isenabled) 
        {
            SendEvent(ENVIRONMENT_EVENT_ID.ENVIRONMENT_MODIFIER, isenabled ? EnvironmentLocalizationKeys.LOC_DUST_CLOUD : EnvironmentLocalizationKeys.LOC_DUST_CLOUD_DEACTIVATE);
        }
        
        /// <summary>
        /// Looks up the DustCloudEnvironment again instead of reusing one stored in Init, so it
        /// detaches from whichever component is found at this moment.
        /// </summary>
        public void Dispose()
        {
            environmentService.OnDaytime -= OnDaytime;
            environmentService.OnWeather -= OnWeather;
            environmentService.OnEnvModifier -= OnEnvModifier;
            environmentService.OnIntensity -= OnIntensity;

            environmentComponents.EnvEvents.GetComponentInChildren<DustCloudEnvironment>().OnEnvEvent -= OnDustCloudEvent;
        }

        /// <summary>
        /// The enum is cast to int for the log id, and the timestamp is taken at send time, so each
        /// log records when the change was handled.
        /// </summary>
        private void SendEvent(ENVIRONMENT_EVENT_ID eventId, string localizationKey)
        {
            OnEvent(new EnvironmentHistoryLog((int)eventId, localizationKey, _smkTimeManager.GetCurrentTime()));
        }

    }

}
