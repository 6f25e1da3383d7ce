/*
 * Computes the fog density of the active Enviro weather preset on the simulation station and sends
 * it in an ENVIRONMENT_FOG_LEVEL message together with the roof flag. The density written to the
 * preset is the preset's own density, captured when it became active, plus an offset. The offset
 * adds the fog modifier's BASE value while Apply has enabled it, subtracts a scaled ANTIFOG value
 * when front fog lights are on, and adds LIGHTS_UP and LIGHTS_LOW for full and dipped beams read
 * from the data bus. Zone changes, light changes, roof changes and Apply all end in SetFogValue,
 * which does nothing until SetPresetDefault has supplied the FogModifier.
 */
using UnityEngine;
using TellaDor.Services.Network.Messages;

namespace TellaDor.Services.EnvironmentService
{
    public class FogManagerSim : ModifiersManager
    {
        protected FogModifier _fogEnvironment;
        bool _isEventEnabled = false;

        protected EnviroWeatherPreset _currentWeatherType;
        /// <summary>
        /// Holds the active preset's own density, so each recompute starts from it and offsets
        /// never stack on earlier results.
        /// </summary>
        float _currentDensityFog;

        EnviroWeatherPreset _lastCurretWeatherType;
        float _lastFogBehindSent = 0;

        protected bool _underRoof = false;
        /// <summary>
        /// True once a full computation has been written for _lastCurretWeatherType; SetFogValue
        /// clears it when the preset changes.
        /// </summary>
        protected bool _firstPass;

        public FogManagerSim()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.FOG;
        }

        public override void Initialize()
        {
            InitializeNet();

            RenderSettings.fog = true;
            SubscribeToLights();

            EnviroSky.instance.OnZoneWeatherChanged += OnZoneWeatherChanged;
            OnZoneWeatherChanged(EnviroSky.instance.Weather.currentActiveWeatherPreset, EnviroSky.instance.Weather.currentActiveZone);
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _fogEnvironment = (FogModifier)modifier;
        }

        protected void OnZoneWeatherChanged(EnviroWeatherPreset weatherType, EnviroZone zone)
        {
            // The outgoing preset gets a density back before the switch, so the modified value
            // does not stay on a preset that is no longer active.
            if (_currentWeatherType)
                    _currentWeatherType.fogDensity = _lastFogBehindSent == 0 ? _currentDensityFog : _lastFogBehindSent;
            
            if (ObjectUtil.IsNull(weatherType))
                return;

            _currentWeatherType = weatherType;
            if (_lastFogBehindSent != _currentWeatherType.fogDensity)
                _lastFogBehindSent = 0;

            _currentDensityFog = _currentWeatherType.fogDensity;
            SetFogValue();
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            if (ObjectUtil.IsNull(_fogEnvironment))
                return;

            _isEventEnabled = true;
            SetFogValue();
        }

        /// <summary>
        /// Restores the preset's own density without recomputing or sending. The next SetFogValue
        /// call computes again, now without the BASE term.
        /// </summary>
        public override void Revert()
        {
            _isEventEnabled = false;
            if (_currentWeatherType)
                _currentWeatherType.fogDensity = _currentDensityFog;
        }
        private void SubscribeToLights()
        {
            if (!_simulatorModes.IsSimulationMode())
                return;

            if (ObjectUtil.IsNotNull(_dataBusService))
            {
                if (_dataBusService.IsServiceReady)
                    OnServiceReady(null);
                else
                    _dataBusService.OnServiceReady += OnServiceReady;
            }
        }

        private void OnServiceReady(IService service)
        {
            _dataBusService.SubscribeOnChangeValue(DataBusKey.BeamLights, OnLights);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FrontFogLights, OnLights);
            // FrontWorkLights is subscribed but not read by UpdateFogValueWithLights, so switching
            // it only triggers a recompute with the same inputs.
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FrontWorkLights, OnLights);
        }

        protected virtual void UnsubscribeToLights()
        {
            if (ObjectUtil.IsNotNull(_dataBusService))
            {
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.BeamLights, OnLights);
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, OnLights);
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FrontWorkLights, OnLights);
            }

            if (ObjectUtil.IsNotNull(EnviroSky.instance))
                EnviroSky.instance.OnZoneWeatherChanged -= OnZoneWeatherChanged;
        }

        protected void OnLights(DataBusObject data)
        {
            SetFogValue();
        }

        protected virtual void SetFogValue()
        {
            if (_dataBusService.IsServiceReady == false || ObjectUtil.IsNull(_fogEnvironment))
            {
                return;
            }
            
            // Worked case: after a preset change with UnderRoof true, the first call sees a
            // different preset, clears _firstPass and does the full computation, which sets
            // _firstPass again. Only the next call, for example a light change, zeroes the
            // density.
            if (_lastCurretWeatherType != _currentWeatherType) _firstPass = false;
            
            float fogCalc = 0f;
            
            if (UnderRoof && _firstPass)
            {
                _currentWeatherType.fogDensity = 0f;
                SendFog();
                return;
            }
            
            UpdateFogValueWithDensity(ref fogCalc);
            UpdateFogValueWithLights(ref fogCalc);
            UpdateCurrentWeatherFogDensity(fogCalc);
            SendFog();
        }

        protected void UpdateCurrentWeatherFogDensity(float fogValue)
        {
            if ((_currentWeatherType != null))
            {
               // Records this preset as computed, which lets the under-roof shortcut apply on
               // later calls.
               _currentWeatherType.fogDensity = fogValue + _currentDensityFog;
               _lastCurretWeatherType = _currentWeatherType;
               _firstPass = true;
            }
        }

        protected void UpdateFogValueWithDensity(ref float fogValue)
        {
            if (_isEventEnabled)
                fogValue += _fogEnvironment.DensityGlobalList[(int)DensityModifier.BASE];
        }

        protected void UpdateFogValueWithLights(ref float fogValue)
        {
            DataBusObject currentDataObject;
            // Antifog is subtracted first, so its multiplier sees only the BASE term plus the
            // preset density, not the beam terms added below. Each cast to bool throws if the
            // stored value is not a bool.
            if (_dataBusService.TryRead(DataBusKey.FrontFogLights, out currentDataObject) && (bool)currentDataObject.Value)
            {
                float fogStrength = _fogEnvironment.DensityGlobalList[(int)DensityModifier.ANTIFOG];
                fogValue -= fogStrength * AntifogMultiplier(fogValue, fogStrength);
            }

            if (_dataBusService.TryRead(DataBusKey.FullBeamLights, out currentDataObject) && (bool)currentDataObject.Value)
                fogValue += _fogEnvironment.DensityGlobalList[(int)DensityModifier.LIGHTS_UP];

            if (_dataBusService.TryRead(DataBusKey.BeamLights, out currentDataObject) && (bool)currentDataObject.Value)
                fogValue += _fogEnvironment.DensityGlobalList[(int)DensityModifier.LIGHTS_LOW];
        }

        /// <summary>
        /// Thresholds are checked from the top and the first match wins. Example: preset 0.0005
        /// plus BASE 0.0006 is 0.0011, above 0.0009, so 1.5; with ANTIFOG 0.0002 the offset drops
        /// by 0.0003. A total of 0.00085 gives 1.2, and a total below the antifog strength gives
        /// 0.5.
        /// </summary>
        private float AntifogMultiplier(float fogValue, float antifogStrength)
        {
            if (fogValue + _currentDensityFog > 0.0009f)
                return 1.5f;

            if (fogValue + _currentDensityFog > 0.0008f)
                return 1.2f;

            if (fogValue + _currentDensityFog < antifogStrength)
                return 0.5f;

            return 1f;
        }

        public override void Dispose()
        {
            UnsubscribeToLights();
        }

        private void InitializeNet()
        {
            _netMessage.RegisterServerBroadcastOthers<EnvironmentFogNetMessage>(NetMessageType.ENVIRONMENT_FOG_LEVEL);
        }

        private void SendFog()
        {
            if (ObjectUtil.IsNull(_currentWeatherType))
                return;

            // FogManagerPI handles this message type and takes only the IsUnderRoof flag from it.
            _netMessage.ClientSendMessageToServer(NetMessageType.ENVIRONMENT_FOG_LEVEL, new EnvironmentFogNetMessage(_currentWeatherType.fogDensity, UnderRoof));
        }

        public override bool UnderRoof
        {
            get
            {
                return _underRoof;
            }
            set
            {
                // Every assignment recomputes and sends again, even when the value is unchanged.
                _underRoof = value;
                SetFogValue();
            }
        }
    }
}
