/*
 * Builds, once per scene, a table of scenery settings that other code fetches by setting type.
 * InitializeInScene first works out the scenario from the exercise parameter SCENARIO and the
 * localization from the configured country. Either one falls back to DEFAULT when ScenesData does
 * not know it. Only after that does it load each of the six setting kinds. Each kind starts from
 * the DEFAULT/DEFAULT asset; when a specific scenario or localization is in play and ScenesData
 * has an asset for that pair, the stored value becomes a copy of the default with its fields
 * overwritten from the specific asset. GetScenerySetting reads the resulting dictionary, and
 * FinalizeInScene empties it so the next scene can fill it again.
 */
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.SceneryService
{
    public class SceneryService : AbstractService, ISceneryService, ISceneService
    {
        private const string LogTag = "SceneryService";

        [Inject]
        private IContextService _contextService;
        [Inject]
        private IConfiguration _configuration;
        [Inject]
        private ScenesData _scenesData;

        /// <summary>
        /// Serves as the fallback scenario name, the fallback localization name, and the pair that
        /// addresses the base settings in ScenesData.
        /// </summary>
        private const string Default = "DEFAULT";

        /// <summary>
        /// Keyed by the exact setting class, so a lookup must use that class and not a base type.
        /// ConfigSetting uses Add, which throws on a repeated key, so FinalizeInScene has to run
        /// before the scene is initialized again.
        /// </summary>
        private Dictionary<Type, IScenerySetting> _dictionary = new Dictionary<Type, IScenerySetting>();

        /// <summary>
        /// Holds the upper-cased scenario name, or DEFAULT, once GetScenaryLocalization has run.
        /// </summary>
        private string _scenary;
        private string _localization;

        #region ////////////////////////////////////// Service Methods & Events //////////////////////////////////////


        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public SceneryService(ServiceHelper serviceHelper) : base(serviceHelper) {}

        #endregion

        #region /////////////////////////////////////// ISceneService Methods ///////////////////////////////////////

        /// <summary>
        /// The scenario and localization are resolved first because every ConfigSetting call reads
        /// _scenary and _localization.
        /// </summary>
        internal void InitializeInScene()
        {

            GetScenaryLocalization();
            ConfigSetting<EnvironmentSetting>();
            ConfigSetting<EnviroSkySetting>();
            ConfigSetting<TrafficSetting>();
            ConfigSetting<PostProcessingSetting>();
            ConfigSetting<ShadowSetting>();
            ConfigSetting<VegetationSetting>();

            // The ready flag and event come only after all six kinds are stored, so a listener can
            // query any of them at once.
            IsServiceReady = true;

            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// The exercise configuration is not read; setup depends only on the context parameters and
        /// the configuration.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            InitializeInScene();
        }
   
        public void FinalizeInScene()
        {
            _dictionary.Clear();
            _dictionary = new Dictionary<Type, IScenerySetting>();
        }

        public void OnExerciseEndInScene() { }

        #endregion

        #region ////////////////////////////////////// Public Methods //////////////////////////////////////

        /// <summary>
        /// Returns the setting stored for exactly T. When that kind was never loaded (for example,
        /// neither a DEFAULT nor a specific asset existed), it logs a warning and returns default,
        /// which is null for the setting classes.
        /// </summary>
        public T GetScenerySetting<T>()
        {
            Type type = typeof(T);
            if (!_dictionary.ContainsKey(type))
            {
                Debug.LogWarning($"{LogTag} No existe setting definido para {type}");
                return default;
            }
            return (T)_dictionary[type];
        }

        #endregion

        #region ////////////////////////////////////// Private Methods //////////////////////////////////////

        private void GetScenaryLocalization()
        {
            // When SCENARIO is missing, TryGetValue leaves _scenary null and the || stops before
            // ToUpper is called; the log uses ?. for the same reason. ScenesData is checked with
            // the upper-cased name, so a parameter "city" matches an entry "CITY".
            if (!_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out _scenary)
                || !_scenesData.ScenaryContains(_scenary.ToUpper()))
            {
                Debug.LogWarning($"SceneryService No existe {_scenary?.ToUpper()} por lo tanto se establece escenario DEFAULT");
                _scenary = Default;
            }
            else
            {
                _scenary = _scenary.ToUpper();
            }

            // The country is checked against ScenesData as given and is only upper-cased
            // afterwards. With country "es", the entry must exist as "es" for _localization to
            // become "ES".
            _localization = _configuration.Country;
            if (_configuration.Country == "" || !_scenesData.LocalizationContains(_localization))
            {
                Debug.LogWarning($"SceneryService No existe {_localization} por lo tanto se establece localizacion {Default}");
                _localization = Default;
            }
            else
            {
                _localization = _localization.ToUpper();
            }
        }

        /// <summary>
        /// Sobrescribe los parametros definidos en un DEFAULT mediante la nomenclatura CONDUCCI N CONDUCCI N n
        /// </summary>
        private void ConfigSetting<T>() where T : ScenerySetting
        {
            // The DEFAULT/DEFAULT asset is the base layer. The implicit bool test on the Unity
            // object treats a missing or destroyed asset as absent.
            T _default = _scenesData.GetSetting<T>(Default, Default);

            if (!_default)
            {
                Debug.LogWarning($"{LogTag} No existe {typeof(T)} default ");
            }
            else
            {
                _dictionary.Add(typeof(T), _default);
            }

            // When both names are DEFAULT, the base asset is already the final value, so no second
            // lookup is made.
            if (_scenary == Default && _localization == Default)
                return;

            // One of the names may still be DEFAULT here; for example, scenario CITY with
            // localization DEFAULT looks up the CITY/DEFAULT asset.
            T _placeSetting = _scenesData.GetSetting<T>(_scenary, _localization);

            // If no specific asset exists, the base entry (if there is one) is left as it is.
            if (!_placeSetting)
            {
                Debug.LogWarning($"{LogTag} No existe {typeof(T)} para la configuracion " + _scenary + " " + _localization);
                return;
            }
            // When a base is present, the stored value is a merged copy; without a base, the
            // specific asset is stored unchanged.
            if (_dictionary.ContainsKey(typeof(T)))
            {
                _dictionary[typeof(T)] = OverrideSetting<T>(_default, _placeSetting);
            }
            else
            {
                _dictionary.Add(typeof(T), _placeSetting); 
            }
        }

        /// <summary>
        /// Clones the default with Instantiate so that only the copy is written to. Fields are then
        /// paired by position in the two GetFields arrays, and any value from settingToOverride
        /// that is not null replaces the default's. Value-type fields box to non-null, so they
        /// always come from the specific asset; only null reference fields keep the default.
        /// </summary>
        private T OverrideSetting<T>(T settingDefault, T settingToOverride) where T : ScriptableObject
        {
            T _resultSetting = UnityEngine.Object.Instantiate(settingDefault);
            FieldInfo[] fieldsDefault = _resultSetting.GetType().GetFields(
                 BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo[] fieldsToOverride = settingToOverride.GetType().GetFields(
                 BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            for (int i = 0; i < fieldsDefault.Length; i++)
            {
                object newValue = fieldsToOverride[i].GetValue(settingToOverride);
                if (newValue != null)
                {
                    fieldsDefault[i].SetValue(_resultSetting, newValue);
                }
            }
            return _resultSetting;
        }
        #endregion
    }
}
