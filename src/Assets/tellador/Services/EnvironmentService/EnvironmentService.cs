/*
 * Holds and drives the simulator environment: time of day, weather and its intensity, wind
 * intensity and direction, and toggled environment modifiers. Changes are staged in an override
 * parameter set, validated against the allowed values and incompatible modifiers in Conditions,
 * and applied through a modifier manager for each type and through the bridge managers; the Send*
 * helpers then copy the override into the committed configuration before raising events.
 * Initialization has two phases: InitializeInScene builds state and reads context parameters, then
 * a coroutine waits for every bridge to report ready before it initializes the managers, applies
 * the starting environment, hooks up networking and raises OnServiceReady. Committed
 * configurations are forwarded to the server, and in instructor mode the service also applies
 * configurations it receives from the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public partial class EnvironmentService : MonoService, IEnvironmentService
    {
        private const string LogTag = "EnvironmentService";
        [Inject] private IContextService _contextService;
        [Inject] private ISceneryService _sceneryService;
        [Inject] private ICoroutineService _coroutineService;
        [Inject] private ISimulatorModes _simulatorModes;
        /// <summary>
        /// Indexed by (int)TModifiers in GetModifierManager, so the list order must match the enum
        /// order.
        /// </summary>
        [Inject] private List<IModifiersManager> _modifiersManagers;
        [Inject] private IEnvironmentComponents _environmentComponents;
        /// <summary>
        /// Each bridge must report IsBridgeReady before initialization finishes; each receives
        /// SetInit, Apply for daytime and for weather with intensity, and SetActive.
        /// </summary>
        [Inject] private List<IEnvironmentBridgeManager> _environmentBridgeManager;
        /// <summary>
        /// Scenery asset that supplies the preset for each modifier type; read once in
        /// InitializeInScene.
        /// </summary>
        private EnvironmentSetting _envSetting;
        /// <summary>
        /// Committed configuration exposed as EnvironmentConfig. Its scalar values change only when
        /// a Send* helper applies the override, while its ModifiersEnabledDictionary is edited
        /// directly and records which modifier types are currently applied.
        /// </summary>
        private EnvironmentConfiguration _currentEnvironmentConfig;
        /// <summary>
        /// Maps a weather and a requested intensity to the intensity actually used, and steps
        /// intensity up and down.
        /// </summary>
        private EnvironmentIntensity _envIntensity;

        /// <summary>
        /// Pending values that modifier managers and bridges read. They reach EnvironmentConfig
        /// only when a Send* helper commits them, so comparisons against _currentEnvironmentConfig
        /// see the previous state.
        /// </summary>
        private EnvironmentConfigurationParams _environmentConfigurationOverride;
        public IEnvironmentConfiguration EnvironmentConfig { get => _currentEnvironmentConfig; }
        /// <summary>
        /// Allowed daytimes, weathers and modifiers, name-to-type mapping, incompatibility lists
        /// and validation; consulted before any change.
        /// </summary>
        public EnvironmentConditions Conditions { get; private set; }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        [Obsolete("Use OnEnvConfiguration instead")]
        public event ModifierChange OnModifierEnabled;
        [Obsolete("Use OnEnvConfiguration instead")]
        public event ModifierChange OnModifierDisabled;
        /// <summary>
        /// Raised for every rejected request, whether it was disallowed, failed validation or asked
        /// for an impossible intensity step.
        /// </summary>
        public event ModifierValidate OnValidateFail;
        /// <summary>
        /// Raised after each committed change and carries the whole configuration.
        /// </summary>
        public event EnvironmentConfig OnEnvConfiguration;
        public event Daytime OnDaytime;
        public event Weather OnWeather;
        public event EnvModifier OnEnvModifier;
        public event Intensity OnIntensity;
        public event WindConfig OnWindConfiguration;

        #region ISceneService
        /// <summary>
        /// Scene entry point. It reports through OnServiceFailed and initializes nothing if another
        /// instance exists or no exercise configuration is given.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, 19,
                    1,
                    string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            if (ObjectUtil.IsNull(exerciseConfiguration))
            {
                string message = "ExerciseConfiguration is null";
                OnServiceFailed?.Invoke(this, 26, 2, message);
                Debug.LogError(LogTag + message);
                return;
            }
            InitializeInScene();
        }

        /// <summary>
        /// Replaces all configuration objects, so running it again discards the previous state.
        /// Context values land only in the override here; they are applied in FinishInitialization,
        /// once the bridges are ready.
        /// </summary>
        internal void InitializeInScene()
        {
            TransformUtils.AddTransformTo(transform, "Environment");
            _environmentComponents.Initialize(transform);
            _currentEnvironmentConfig = new EnvironmentConfiguration();
            _environmentConfigurationOverride = new EnvironmentConfigurationParams();
            Conditions = new EnvironmentConditions();
            _envIntensity = new EnvironmentIntensity();
            _envSetting = _sceneryService.GetScenerySetting<EnvironmentSetting>();

            _environmentBridgeManager.ForEach(environmentBridgeManager =>
            {
                environmentBridgeManager.SetInit(transform);
            });

            SetContextVariables();
            // Initialization finishes asynchronously, so callers must wait for OnServiceReady
            // instead of using the service as soon as this returns.
            StartCoroutine(WaitForBridges());
        }

        /// <summary>
        /// Polls once per frame; the do-while yields at least one frame even when every bridge is
        /// already ready or the list is empty.
        /// </summary>
        private IEnumerator WaitForBridges()
        {
            do
            {
                yield return null;
            } while (_environmentBridgeManager.Exists(x => !x.IsBridgeReady));

            FinishInitialization();
        }

        /// <summary>
        /// The order matters. Managers get their presets and are reverted before SetEnvironment
        /// applies the override. IsServiceReady stays false until the end, so the same-value guards
        /// in ApplyDaytime and ApplyWeather do not skip the first apply when a requested value
        /// already equals the committed default.
        /// </summary>
        private void FinishInitialization()
        {
            InitializeEnvironmentManager();
            SetEnvironment();
            InitNet();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Clearing readiness also turns off the same-value guards in the Apply methods; network
        /// and input handlers are unhooked.
        /// </summary>
        public void FinalizeInScene()
        {
            IsServiceReady = false;
            NetDispose();
        }

        /// <summary>
        /// Restores readiness without registering the network handlers again.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = true;
        }

        /// <summary>
        /// Same teardown as FinalizeInScene, but IsServiceReady is left unchanged.
        /// </summary>
        public void Dispose()
        {
            NetDispose();
        }
        #endregion

        #region Set Environment
        /// <summary>
        /// Si hay alguna variable de contexto la establece
        /// </summary>
        private void SetContextVariables()
        {
            // Each value must be an enum member name, because Enum.Parse throws on an unknown
            // name; an absent key leaves the override default in place.
            if (_contextService.OriginalExerciseParameteres.TryGetValue("DAYTIME", out string daytime))
            {
                _environmentConfigurationOverride.CurrentDaytime = (EnvironmentParams.TDaytime)Enum.Parse(typeof(EnvironmentParams.TDaytime), daytime);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("WEATHER_TYPE", out string weatherType))
            {
                _environmentConfigurationOverride.CurrentWeather = (EnvironmentParams.TWeather)Enum.Parse(typeof(EnvironmentParams.TWeather), weatherType);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("WEATHER_INTENSITY", out string weatherIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensity = (EnvironmentParams.TIntensity)Enum.Parse(typeof(EnvironmentParams.TIntensity), weatherIntensity);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("WIND_INTENSITY", out string windIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensityWind = (EnvironmentParams.TIntensity)Enum.Parse(typeof(EnvironmentParams.TIntensity), windIntensity);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("WIND_DIRECTION", out string windDirection))
            {
                _environmentConfigurationOverride.CurrentDirectionWind = (EnvironmentParams.TDirection)Enum.Parse(typeof(EnvironmentParams.TDirection), windDirection);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("SNOW_THICKNESS", out string snowThickness))
            {
                // The value is parsed as an invariant-culture fraction, scaled by 100 and rounded
                // into a member name: "0.25" becomes 25 and then "Snow25". A result with no
                // matching member makes Enum.Parse throw.
                SetSnowThickness((ThicknessSnowMode)Enum.Parse(typeof(ThicknessSnowMode), "Snow" + Mathf.RoundToInt(float.Parse(snowThickness, System.Globalization.CultureInfo.InvariantCulture) * 100f)));
            }
        }

        /// <summary>
        /// Modifiers set in the form of Daytime / Weather / Wind
        /// </summary>
        private void SetEnvironment()
        {
            // Goes through the validating SetModifier overloads, so a context daytime or weather
            // outside the allowed lists raises OnValidateFail instead of being applied.
            SetModifier(_environmentConfigurationOverride.CurrentDaytime);
            SetModifier(_environmentConfigurationOverride.CurrentWeather);

            SetWind();
        }

        /// <summary>
        /// Si el modificador de viento está permitido lo establece
        /// </summary>
        private void SetWind()
        {
            // Wind has no allowed-list check here; Conditions.Validate inside SetEnvironment is
            // its only gate.
            EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType("WIND");
            SetEnvironment(modifiersType);
        }

        /// <summary>
        /// Establece el momento del día
        /// </summary>
        /// <param name="daytime"></param>
        public void SetModifier(EnvironmentParams.TDaytime daytime)
        {
            // A disallowed daytime raises OnValidateFail and leaves all state untouched.
            if (Conditions.DaytimeAllowed.Contains(daytime))
            {
                EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType(daytime.ToString());
                ApplyDaytime(daytime, modifiersType);
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        /// <summary>
        /// Establece el tiempo atmosférico
        /// </summary>
        /// <param name="weather"></param>
        public void SetModifier(EnvironmentParams.TWeather weather)
        {
            if (Conditions.WeatherAllowed.Contains(weather))
            {
                // Passes the committed intensity, so switching weather keeps the current level,
                // subject to adjustment by _envIntensity in ApplyWeather.
                EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType(weather.ToString());
                ApplyWeather(weather, modifiersType, _currentEnvironmentConfig.CurrentIntensity);
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        /// <summary>
        /// Al contrario que el resto de modificadores este permanece actualizado en la configuración del sistema y forzado en el resto
        /// </summary>
        /// <param name="modifierEnvironment">Modificador que deseas cambiar su estado</param>
        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment)
        {
            // Flips the modifier: one listed in CurrentModifierEvents is disabled, and any other
            // is enabled.
            SetModifier(modifierEnvironment, !_currentEnvironmentConfig.CurrentModifierEvents.Contains(modifierEnvironment));
        }

        /// <summary>
        /// Al contrario que el resto de modificadores este permanece actualizado en la configuración del sistema y forzado en el resto
        /// </summary>
        /// <param name="modifierEnvironment"></param>
        /// <param name="toBeEnabled"></param>
        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment, bool toBeEnabled)
        {
            // A modifier with no entry yet in the state dictionary always goes on, even when the
            // request is to disable it.
            if (_currentEnvironmentConfig.CurrentModifierEventsState.TryGetValue(modifierEnvironment, out bool state) && state == toBeEnabled)
            {
                // ya está en el mismo estado por lo que no se hace nada
                return;
            }
            if (!Conditions.ModifierAllowed.Contains(modifierEnvironment))
            {
                SendValidateFailEvent();
                return;
            }
            EnvironmentParams.TModifiers modifiersEnvironmentType = Conditions.GetModifiersEnvironmentType(modifierEnvironment.ToString());

            // si se ha desactivado se revierte
            if (!toBeEnabled)
            {
                // Disabling skips the allowed-type validation and the incompatibility handling;
                // RevertModifierEnvironment raises the disabled and configuration events itself.
                RevertModifierEnvironment(modifiersEnvironmentType);
                return;
            }

            // The state is recorded as enabled only when SetEnvironment actually applied the
            // modifier; a failed validation leaves the state dictionary unchanged.
            if(SetEnvironment(modifiersEnvironmentType))
            {
                SendEnvModifierEvent(modifierEnvironment, true);
                SendOnEnvConfiguration();
            }
        }

        /// <summary>
        /// Pasa al siguiente menú del momento del día
        /// </summary>
        public void NextDaytime()
        {
            // Cycles forward with wraparound and skips disallowed values; the modulo relies on
            // enum values running without gaps from 0. With 4 values and current 1, it tries 2, 3,
            // 0 and then 1, and stops because 5 is not less than 1 + 4. If no other value is
            // allowed, the last try reapplies the current one, which ApplyDaytime ignores once
            // ready; no OnValidateFail is raised.
            int totalDaytimes = Enum.GetValues(typeof(EnvironmentParams.TDaytime)).Length;
            int nextDaytime = (int)EnvironmentConfig.CurrentDaytime;

            do
            {
                nextDaytime++;
                EnvironmentParams.TDaytime daytime = (EnvironmentParams.TDaytime)(nextDaytime % totalDaytimes);
                if (Conditions.DaytimeAllowed.Contains(daytime))
                {
                    EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType(daytime.ToString());
                    ApplyDaytime(daytime, modifiersType);
                    break;
                }
            } while (nextDaytime < (int)EnvironmentConfig.CurrentDaytime + totalDaytimes);
        }

        /// <summary>
        /// Pasa al siguiente menú de estado atmosférico
        /// </summary>
        public void NextWeather()
        {
            // Same cycling as NextDaytime, but ApplyWeather receives the default NONE intensity,
            // so a weather change made this way starts from NONE before _envIntensity adjusts it.
            int totalWeathers = Enum.GetValues(typeof(EnvironmentParams.TWeather)).Length;
            int nextWeather = (int)EnvironmentConfig.CurrentWeather;

            do
            {
                nextWeather++;
                EnvironmentParams.TWeather weather = (EnvironmentParams.TWeather)(nextWeather % totalWeathers);
                if (Conditions.WeatherAllowed.Contains(weather))
                {
                    EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType(weather.ToString());
                    ApplyWeather(weather, modifiersType);
                    break;
                }
            } while (nextWeather < (int)EnvironmentConfig.CurrentWeather + totalWeathers);
        }

        private void ApplyDaytime(EnvironmentParams.TDaytime daytime, EnvironmentParams.TModifiers modifiersType)
        {
            // The same-value shortcut applies only when the service is ready; during
            // initialization and after FinalizeInScene the daytime is reapplied unconditionally.
            if (IsServiceReady && _currentEnvironmentConfig.CurrentDaytime == daytime)
            {
                return;
            }

            // Written to the override before SetEnvironment because the manager's Apply reads the
            // override.
            _environmentConfigurationOverride.CurrentDaytime = daytime;
            SetEnvironment(modifiersType);
            _environmentBridgeManager.ForEach(environmentBridgeManager =>
            {
                environmentBridgeManager.Apply(daytime);
            });
            // SendOnEnvConfiguration commits the override first, so SendDaytimeEvent reports the
            // new daytime.
            SendOnEnvConfiguration();
            SendDaytimeEvent();
        }

        private void ApplyWeather(EnvironmentParams.TWeather weather, EnvironmentParams.TModifiers modifiersType, EnvironmentParams.TIntensity intensity = EnvironmentParams.TIntensity.NONE)
        {
            // Returns early only if both the weather and the requested intensity match the
            // committed values.
            if (IsServiceReady && _currentEnvironmentConfig.CurrentWeather == weather && _currentEnvironmentConfig.CurrentIntensity == intensity)
            {
                return;
            }

            _environmentConfigurationOverride.CurrentWeather = weather;
            _environmentConfigurationOverride.CurrentIntensity = intensity;
            // _envIntensity may replace the requested intensity for this weather; the manager and
            // the bridges receive the adjusted value.
            SetIntensity(_environmentConfigurationOverride.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity);
            SetEnvironment(modifiersType);
            _environmentBridgeManager.ForEach(man =>
            {
                man.Apply(_environmentConfigurationOverride.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity);
            });

            SendOnEnvConfiguration();
            SendWeatherEvent();
        }

        private void InitializeEnvironmentManager()
        {
            // Se inicializan cada uno de los modificadores manager con los valores por defecto del SO
            foreach (IModifiersManager modifierManager in _modifiersManagers)
            {
                // A missing preset is logged, but the manager is still initialized and reverted. A
                // key that is present with a null value counts as found, so SetPresetDefault can
                // receive null.
                if (!_envSetting.GetModifier(modifierManager.ModifiersType, out IModifierEnvironment modifier))
                {
                    Debug.LogError($"El modificador para el tipo {modifierManager.ModifiersType} no está definido");
                }
                else
                {
                    modifierManager.SetPresetDefault(modifier);
                }

                // Reverting right after Initialize starts each manager from its reverted state
                // before the first configuration is applied.
                modifierManager.Initialize();
                modifierManager.Revert();
            }
        }

        /// <returns>Si se ha aplicado el modificador</returns>
        private bool SetEnvironment(EnvironmentParams.TModifiers modifierType)
        {
            // Validation is checked against the modifiers currently recorded as enabled. A
            // rejected type logs a warning, raises OnValidateFail and returns false; a missing
            // manager or preset returns false without raising that event.
            if (!Conditions.Validate(modifierType, _currentEnvironmentConfig.ModifiersEnabledDictionary))
            {
                UnityEngine.Debug.LogWarning($"{LogTag} {modifierType} no es válido con esta configuracion");

                SendValidateFailEvent();
                return false;
            }

            if (!GetModifierManager(modifierType, out var modifierManager))
            {
                return false;
            }

            if (!_envSetting.GetModifier(modifierType, out var env))
            {
                return false;
            }

            // Enabled modifiers that are incompatible with this type are reverted before it is
            // applied, so the two are not active together.
            RevertModifiersIncompatibles(modifierType);

            modifierManager.Apply(_environmentConfigurationOverride);

            // Records the type in ModifiersEnabledDictionary. Applying an already enabled type
            // again, for example with a new intensity, only logs a warning there.
            SendEnabledEvent(env, modifierType);
            return true;
        }

        private bool GetModifierManager(EnvironmentParams.TModifiers modifierType, out IModifiersManager modifierManager)
        {
            // Indexes the list directly by enum value, so the list order must mirror TModifiers. A
            // value beyond the list end throws ArgumentOutOfRangeException instead of returning
            // false.
            modifierManager = _modifiersManagers[(int)modifierType];
            if (ObjectUtil.IsNull(modifierManager))
            {
                Debug.LogError($"{LogTag} El manager {modifierType} no se encuentra referenciado");
                return false;
            }
            return true;
        }

        private void RevertModifiersIncompatibles(EnvironmentParams.TModifiers modifierType)
        {
            List<EnvironmentParams.TModifiers> incompatibleModifiers = Conditions.GetIncompatibleModifiersType(modifierType);
            // A null list is logged and nothing is reverted; an empty list simply loops zero
            // times.
            if (ObjectUtil.IsNull(incompatibleModifiers))
            {
                Debug.LogWarning($"EnvironmentServiceLa lista de modificadores incompatibles esta vacia en {this}");
                return;
            }

            // With nothing enabled yet, there is nothing to revert.
            if (ObjectUtil.IsNull(_currentEnvironmentConfig.ModifiersEnabledDictionary) || _currentEnvironmentConfig.ModifiersEnabledDictionary.Count == 0)
            {
                return;
            }

            foreach (EnvironmentParams.TModifiers incompatibleModifier in incompatibleModifiers)
            {
                if (_currentEnvironmentConfig.ModifiersEnabledDictionary.ContainsKey(incompatibleModifier))
                {
                    RevertModifierEnvironment(incompatibleModifier);
                }
            }
        }

        private void RevertModifierEnvironment(EnvironmentParams.TModifiers modifierType)
        {
            if (!GetModifierManager(modifierType, out IModifiersManager modifierManager))
            {
                return;
            }
            // The manager is reverted first; SendDisabledEvent then removes the type from the
            // enabled dictionary, so later validations no longer count it.
            modifierManager.Revert();
            SendDisabledEvent(modifierType);

            // Only types mapped to a TModifier produce modifier-state and configuration events;
            // any other type is reverted with only OnModifierDisabled raised.
            if (!Conditions.TModifiersToTModifer.ContainsKey(modifierType)) return;
            SendEnvModifierEvent(Conditions.TModifiersToTModifer[modifierType], false);
            SendOnEnvConfiguration();
        }

        private void SetIntensity(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            // Stores whatever _envIntensity returns for this weather, which may differ from the
            // request.
            _environmentConfigurationOverride.CurrentIntensity = _envIntensity.SetIntensity(weather, intensity);
        }

        public void SetIntensity(EnvironmentParams.TIntensity intensity)
        {
            // Compares the requested intensity, before any adjustment, with the committed one;
            // before the service is ready it always goes on.
            if (IsServiceReady && _currentEnvironmentConfig.CurrentIntensity == intensity)
            {
                return;
            }

            // Intensity belongs to the modifier type of the committed weather.
            EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType(EnvironmentConfig.CurrentWeather.ToString());

            if (ObjectUtil.IsNull(modifiersType))
            {
                SendValidateFailEvent();
                return;
            }

            // _envIntensity can reject an intensity for the current weather, which raises
            // OnValidateFail with nothing changed, or it can return an adjusted value in
            // newIntensity.
            if (!_envIntensity.SetIntensity(_currentEnvironmentConfig.CurrentWeather, intensity, out EnvironmentParams.TIntensity newIntensity))
            {
                SendValidateFailEvent();
                return;
            }

            _environmentConfigurationOverride.CurrentIntensity = newIntensity;
            // The bridge updates and events below run whatever SetEnvironment returns.
            SetEnvironment(modifiersType);

            _environmentBridgeManager.ForEach(man =>
            {
                man.Apply(_currentEnvironmentConfig.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity);
            });

            SendOnEnvConfiguration();
            SendIntensityEvent();
        }

        public void UpIntensity()
        {
            // Steps from the committed weather and intensity. When _envIntensity reports no
            // possible step, OnValidateFail is raised and nothing changes.
            if (_envIntensity.UpIntensity(_currentEnvironmentConfig.CurrentWeather, _currentEnvironmentConfig.CurrentIntensity, out EnvironmentParams.TIntensity newIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensity = newIntensity;
                EnvironmentParams.TModifiers tModifier = Conditions.GetModifiersEnvironmentType(EnvironmentConfig.CurrentWeather.ToString());
                SetEnvironment(tModifier);

                _environmentBridgeManager.ForEach(man =>
                {
                    man.Apply(_currentEnvironmentConfig.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity);
                });

                SendOnEnvConfiguration();
                SendIntensityEvent();
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        public void DownIntensity()
        {
            // Same flow as UpIntensity, stepping downwards.
            if (_envIntensity.DownIntensity(_currentEnvironmentConfig.CurrentWeather, _currentEnvironmentConfig.CurrentIntensity, out EnvironmentParams.TIntensity newIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensity = newIntensity;
                EnvironmentParams.TModifiers tModifier = Conditions.GetModifiersEnvironmentType(EnvironmentConfig.CurrentWeather.ToString());
                SetEnvironment(tModifier);

                _environmentBridgeManager.ForEach(man =>
                {
                    man.Apply(_currentEnvironmentConfig.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity);
                });

                SendOnEnvConfiguration();
                SendIntensityEvent();
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        public void SetWindIntensity(EnvironmentParams.TIntensity intensity)
        {
            // Unlike SetIntensity, this shortcut applies even before the service is ready; it
            // compares against the committed wind value, not the override.
            if (_currentEnvironmentConfig.CurrentIntensityWind == intensity)
            {
                return;
            }

            // Converts WIND to its name and back through Conditions, so Conditions decides which
            // modifier type handles wind.
            EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());

            if (ObjectUtil.IsNull(modifiersType))
            {
                SendValidateFailEvent();
                return;
            }

            _environmentConfigurationOverride.CurrentIntensityWind = intensity;
            // SendWindEvent below commits the override even when SetEnvironment rejected the
            // change, so listeners see the requested value.
            SetEnvironment(modifiersType);

            SendOnEnvConfiguration();
            SendWindEvent();
        }

        public void SetWindDirection(EnvironmentParams.TDirection direction)
        {
            if (_currentEnvironmentConfig.CurrentDirectionWind == direction)
            {
                return;
            }

            EnvironmentParams.TModifiers modifiersType = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());

            if (ObjectUtil.IsNull(modifiersType))
            {
                SendValidateFailEvent();
                return;
            }

            // Direction uses the same wind modifier path as intensity.
            _environmentConfigurationOverride.CurrentDirectionWind = direction;
            SetEnvironment(modifiersType);

            SendOnEnvConfiguration();
            SendWindEvent();
        }

        public void UpWindIntensity()
        {
            // Wind stepping is computed by the wind manager from the override values, not by
            // _envIntensity.
            if (!GetModifierManager(EnvironmentParams.TModifiers.WIND, out IModifiersManager modifierManager))
            {
                return;
            }

            // A refused step does nothing and raises no OnValidateFail, unlike UpIntensity; the
            // events fire only if SetEnvironment applied the change.
            if (modifierManager.UpIntensity(_environmentConfigurationOverride, out EnvironmentParams.TIntensity newIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensityWind = newIntensity;
                EnvironmentParams.TModifiers tModifier = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());
                if (SetEnvironment(tModifier))
                {
                    SendOnEnvConfiguration();
                    SendWindEvent();
                }
            }
        }

        public void DownWindIntensity()
        {
            if (!GetModifierManager(EnvironmentParams.TModifiers.WIND, out IModifiersManager modifierManager))
            {
                return;
            }

            // Mirror of UpWindIntensity, stepping downwards.
            if (modifierManager.DownIntensity(_environmentConfigurationOverride, out EnvironmentParams.TIntensity newIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensityWind = newIntensity;
                EnvironmentParams.TModifiers tModifier = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());
                if (SetEnvironment(tModifier))
                {
                    SendOnEnvConfiguration();
                    SendWindEvent();
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Public, so other code can report an invalid request; after InitNet, each call also sends
        /// an environment error to the server through NetModifierNotAvailable.
        /// </summary>
        public void SendValidateFailEvent()
        {
            Debug.LogWarning("EnvironmentService Validate fail");
            OnValidateFail?.Invoke();
        }

        private void SendOnEnvConfiguration()
        {
            // Each Send* helper commits the override before raising its event, so listeners read
            // current values. After InitNet this event also forwards the configuration to the
            // server.
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);
            OnEnvConfiguration?.Invoke(_currentEnvironmentConfig);
            Debug.Log($"EnvironmentService EVENT Configuration --> {_currentEnvironmentConfig.CurrentDaytime} {_currentEnvironmentConfig.CurrentWeather} {_currentEnvironmentConfig.CurrentIntensity} {_currentEnvironmentConfig.CurrentIntensityWind} {_currentEnvironmentConfig.CurrentDirectionWind}");
        }

        private void SendDaytimeEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);
            Debug.Log($"EnvironmentService EVENT Daytime --> {_currentEnvironmentConfig.CurrentDaytime}");
            OnDaytime?.Invoke(_currentEnvironmentConfig.CurrentDaytime);
        }

        private void SendWeatherEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);
            Debug.Log($"EnvironmentService EVENT Weather --> {_currentEnvironmentConfig.CurrentWeather}");
            OnWeather?.Invoke(_currentEnvironmentConfig.CurrentWeather);
            // An intensity event follows the weather event unless the committed intensity is NONE.
            if (!_currentEnvironmentConfig.CurrentIntensity.Equals(EnvironmentParams.TIntensity.NONE)) SendIntensityEvent();
        }

        private void SendIntensityEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);
            Debug.Log($"EnvironmentService EVENT Intensity --> {_currentEnvironmentConfig.CurrentIntensity}");
            OnIntensity?.Invoke(_currentEnvironmentConfig.CurrentIntensity);
        }

        private void SendEnvModifierEvent(EnvironmentParams.TModifier modifier, bool isEnabled)
        {
            // Inserts or updates the state in the override, so the commit below carries it into
            // CurrentModifierEventsState.
            if (_environmentConfigurationOverride.CurrentModifierEventsState.ContainsKey(modifier))
            {
                _environmentConfigurationOverride.CurrentModifierEventsState[modifier] = isEnabled;
            }
            else
            {
                _environmentConfigurationOverride.CurrentModifierEventsState.Add(modifier, isEnabled);
            }

            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);
            Debug.Log($"EnvironmentService EVENT Modifier --> {modifier} {isEnabled}");

            foreach (var item in _currentEnvironmentConfig.CurrentModifierEvents)
            {
                Debug.Log($"EnvironmentService EVENT Modifier List --> {item}");
            }

            OnEnvModifier?.Invoke(modifier, isEnabled);
        }

        private void SendWindEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);
            Debug.Log($"EnvironmentService EVENT Wind --> {_currentEnvironmentConfig.CurrentIntensityWind} {_currentEnvironmentConfig.CurrentDirectionWind}");
            OnWindConfiguration?.Invoke(_currentEnvironmentConfig.CurrentIntensityWind, _currentEnvironmentConfig.CurrentDirectionWind);
        }
        #endregion

        #region OldEnvironmentService
        public bool IsLowVisibility()
        {
            // The configuration is null until InitializeInScene creates it, so the result is false
            // before then.
            if (ObjectUtil.IsNull(EnvironmentConfig))
            {
                return false;
            }
            // Low visibility means night, or rainy, snow, hail or icy weather, whatever the
            // intensity.
            return EnvironmentConfig.CurrentDaytime == EnvironmentParams.TDaytime.NIGHT ||
                   EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.RAINY ||
                   EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.SNOW ||
                   EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.HAIL ||
                   EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.ICY;
        }

        public void SetActiveBridgeManager(bool isOn)
        {
            // Forwards the active flag to every bridge.
            _environmentBridgeManager.ForEach(man => { man.SetActive(isOn); });
        }

        #region Obsolete
        [Obsolete]
        private void SendEnabledEvent(IModifierEnvironment modifierEnvironment, EnvironmentParams.TModifiers tModifier)
        {
            // A duplicate add only logs a warning; OnModifierEnabled fires in both cases.
            if (!_currentEnvironmentConfig.ModifiersEnabledDictionary.ContainsKey(tModifier))
            {
                _currentEnvironmentConfig.ModifiersEnabledDictionary.Add(tModifier, modifierEnvironment);
            }
            else
            {
                Debug.LogWarning($"EnvironmentServiceSe ha intentado añadir el {modifierEnvironment.ConfigurationId} de nuevo a la lista de modificadores aplicados");
            }
            OnModifierEnabled?.Invoke(modifierEnvironment);
        }

        [Obsolete]
        private void SendDisabledEvent(EnvironmentParams.TModifiers tModifier)
        {
            // A type that was not recorded as enabled leaves modifierDisable null, so no
            // OnModifierDisabled fires.
            if (_currentEnvironmentConfig.ModifiersEnabledDictionary.TryGetValue(tModifier, out IModifierEnvironment modifierDisable))
            {
                _currentEnvironmentConfig.ModifiersEnabledDictionary.Remove(tModifier);
            }

            if (modifierDisable == null)
            {
                return;
            }
            OnModifierDisabled?.Invoke(modifierDisable);
        }
        #endregion

        #endregion

        #region NetWork

        [Inject]
        private INetworkMessageService _netService;
        [Inject]
        private ISimulatorModes _simMode;
        [Inject]
        private VehicleEnterInZone _vehicleEnterInZone;
        /// <summary>
        /// Handle from the client registration; set only in instructor mode and used only then to
        /// unregister.
        /// </summary>
        private NetworkMessageID _networkMessageId;

        private void InitNet()
        {
            // Server side: answers initial-preset requests with the current configuration and
            // relays configuration messages to the other clients.
            _netService.RegisterServerMessageHandler(NetMessageType.ENVIRONMENT_INITIALPRESET, SetInitialEnvironment);
            _netService.RegisterServerBroadcastOthers<EnvironmentConfigurationNetMessage>(NetMessageType.ENVIRONMENT_CONFIGURATION);

            // Instructor clients listen for configuration messages and ask the server for the
            // initial preset; the reply arrives through NetEnvironmentConfiguration.
            if (_simMode.IsInstructorMode())
            {
                _networkMessageId = _netService.RegisterClientMessageHandler<EnvironmentConfigurationNetMessage>
                    (NetMessageType.ENVIRONMENT_CONFIGURATION, NetEnvironmentConfiguration);
                _netService.ClientSendMessageToServer(NetMessageType.ENVIRONMENT_INITIALPRESET, new EnvironmentConfigurationNetMessage());
            }

            // These handlers are attached only after the starting environment has been applied, so
            // validation failures and configuration changes during initialization are not sent
            // over the network.
            OnValidateFail += NetModifierNotAvailable;
            OnEnvConfiguration += OnConfigChanged;
            _vehicleEnterInZone.Listen(OnUnderRoof);
            InitInput();
        }

        private void NetDispose()
        {
            // Undoes InitNet; the client handler is unregistered only in instructor mode, the only
            // case in which it was registered.
            if (_simMode.IsInstructorMode())
            {
                _netService.UnRegisterClientMessageHandler(_networkMessageId);
            }

            OnValidateFail -= NetModifierNotAvailable;
            OnEnvConfiguration -= OnConfigChanged;
            _vehicleEnterInZone.Unlisten(OnUnderRoof);
            DisposeInput();
        }

        private void OnUnderRoof(bool inside)
        {
            // Pushes the under-roof flag from the zone listener to every modifier manager.
            _modifiersManagers.ForEach(modifiersManager => modifiersManager.UnderRoof = inside);
        }

        private void OnConfigChanged(IEnvironmentConfiguration environmentConfiguration)
        {
            // Each committed change is sent to the server as a broadcast request.
            _netService.ClientSendMessageToServer(NetMessageType.ENVIRONMENT_CONFIGURATION_BROADCAST, new EnvironmentConfigurationNetMessage(environmentConfiguration));
        }

        private void SetInitialEnvironment(NetworkMessage message)
        {
            // Replies only to the requesting connection, with this instance's committed
            // configuration.
            _netService.ServerSendMessageToClient(message.conn, NetMessageType.ENVIRONMENT_CONFIGURATION, new EnvironmentConfigurationNetMessage(this.EnvironmentConfig));
        }

        private void NetEnvironmentConfiguration(MessageBase message)
        {
            // Messages of any other type are ignored.
            if (!(message is EnvironmentConfigurationNetMessage msg))
            {
                return;
            }

            // Weather is applied before intensity because SetIntensity reads the committed
            // weather. Once the service is ready, setters skip values already in effect, and each
            // applied change raises OnEnvConfiguration, which OnConfigChanged sends back to the
            // server.
            SetModifier(msg.Daytime);
            SetModifier(msg.Weather);
            SetIntensity(msg.Intensity);
            SetWindIntensity(msg.IntensityWind);
            SetWindDirection(msg.DirectionWind);

            // Modifier states are applied last, after the scalar settings; any modifier already in
            // the requested state is skipped.
            foreach (KeyValuePair<EnvironmentParams.TModifier, bool> modifierState in msg.CurrentModifierEventsState)
            {
                SetModifier(modifierState.Key, modifierState.Value);
            }
        }

        private void NetModifierNotAvailable()
        {
            // Reports the failure to the server as an environment error.
            _netService.ClientSendErrorMessage(NetError.ENVIRONMENT);
        }
        #endregion
    }

    /// <summary>
    /// Scenery asset that maps each modifier type to its preset; it can be created from Unity's
    /// asset menu.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "Environment Setting", order = 2000, fileName = "EnvironmentSetting.asset")]
    public class EnvironmentSetting : ScenerySetting
    {
        /// <summary>
        /// Concrete non-generic subclass, so Unity can serialize the generic dictionary.
        /// </summary>
        [Serializable]
        public class SerializeDictionaryEnvSetting : SerializeDictionary<EnvironmentParams.TModifiers, ModifierEnvironment>
        {
        }

        [SerializeField]
        private SerializeDictionaryEnvSetting _setting = new SerializeDictionaryEnvSetting();
        public SerializeDictionaryEnvSetting Setting { get => _setting; }
        
        public EnvironmentSetting()
        {
            // Seeds a null entry for each TModifiers value except the last, by enum index, so the
            // asset shows each slot; keys that already exist are kept.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TModifiers)).Length - 1; i++)
            {
                EnvironmentParams.TModifiers tModifier = (EnvironmentParams.TModifiers)i;
                if (!Setting.ContainsKey(tModifier))
                {
                    Setting.Add(tModifier, null);
                }
            }
        }

        /// <summary>
        /// Returns true whenever the key exists, even if the stored preset is still the null
        /// placeholder; only an absent key logs an error and returns false.
        /// </summary>
        public bool GetModifier(EnvironmentParams.TModifiers modifierType, out IModifierEnvironment modifierEnvironment)
        {
            if (Setting.ContainsKey(modifierType))
            {
                modifierEnvironment = Setting[modifierType];
                return true;
            }

            modifierEnvironment = null;
            Debug.LogError($"EnvironmentService No existe el preset para {modifierType}");
            return false;
        }
    }
}
