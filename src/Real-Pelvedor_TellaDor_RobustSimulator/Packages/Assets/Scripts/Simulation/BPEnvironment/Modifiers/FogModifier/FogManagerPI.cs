/*
 * Applies fog on a station running in instructor or replay mode. Initialize registers a client
 * handler for ENVIRONMENT_FOG_LEVEL messages. The handler copies the message's IsUnderRoof flag
 * into UnderRoof, whose setter recomputes the fog locally from the data bus, the fog modifier and
 * the active Enviro preset inherited from FogManagerSim. Vehicle light changes also trigger a
 * recompute. Unlike the base class, this side never sends fog messages.
 */
using UnityEngine;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Replay;

namespace TellaDor.Services.EnvironmentService
{
    public class FogManagerPI : FogManagerSim
    {
        public override bool UnderRoof
        {
            get
            {
                return _underRoof;
            }
            set
            {
                _underRoof = value;
                SetFogValue();
            }
        }

        public override void Initialize()
        {
            InitializeNet();

            RenderSettings.fog = true;
            SubscribeToLights();

            // Subscribing and then calling directly with the active preset and zone sets
            // _currentWeatherType and _currentDensityFog at startup, instead of waiting for the
            // first zone change.
            EnviroSky.instance.OnZoneWeatherChanged += OnZoneWeatherChanged;
            OnZoneWeatherChanged(EnviroSky.instance.Weather.currentActiveWeatherPreset, EnviroSky.instance.Weather.currentActiveZone);
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _fogEnvironment = (FogModifier)modifier;
        }

        private void SubscribeToLights()
        {
            if (_simulatorModes.IsInstructorMode())
            {
                if (ObjectUtil.IsNotNull(_vehicleService) && ObjectUtil.IsNull(_vehicleService.RemoteMotorVehicle))
                {
                    // The trainee's vehicle comes over the network after the environment has started.
                    _vehicleService.OnRemoteVehicle += SubscribeToLights;
                }
                else if (ObjectUtil.IsNotNull(_vehicleService))
                {
                    // Unhooking first means only the first remote vehicle to arrive gets its
                    // lights wired up; later OnRemoteVehicle events no longer reach this method.
                    _vehicleService.OnRemoteVehicle -= SubscribeToLights;
                    VehicleLightsSync lightSync = _vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentInChildren<VehicleLightsSync>();
                    if (ObjectUtil.IsNull(lightSync))
                        return; // a vehicle without synced lights (the Mine's machines) leaves the fog as it is
                    lightSync.OnDipLights += OnRemoteLights;
                    lightSync.OnBeamLights += OnRemoteLights;
                    lightSync.OnFrontFogLights += OnRemoteLights;
                }
            }
            else if (_simulatorModes.IsReplayMode())
            {
                if (ObjectUtil.IsNotNull(_sceneReplayService))
                {
                    // Uses only the first replay vehicle, and its light events call OnLights
                    // directly, with no data bus write.
                    ReplayUserVehicleLightsPlayer lightSync = _sceneReplayService.GraphicVehicles[0].GetComponentInChildren<ReplayUserVehicleLightsPlayer>();
                    if (ObjectUtil.IsNull(lightSync))
                        return;
                    lightSync.OnDipLights += OnLights;
                    lightSync.OnBeamLights += OnLights;
                    lightSync.OnFrontFogLights += OnLights;
                }
            }
        }
        /// <summary>A light of the trainee's vehicle switched: its state goes on this station's data bus, where the fog reads the lights.</summary>
        private void OnRemoteLights(DataBusObject light)
        {
            // The write must come first: UpdateFogValueWithLights reads light states back from the
            // data bus with TryRead, so the new value has to be there already.
            _dataBusService.Write(light.Id, light.Value);
            OnLights(light);
        }

        protected override void UnsubscribeToLights()
        {
            if (ObjectUtil.IsNotNull(_dataBusService))
            {
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.BeamLights, OnLights);
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, OnLights);
            }

            if (ObjectUtil.IsNotNull(EnviroSky.instance))
                EnviroSky.instance.OnZoneWeatherChanged -= OnZoneWeatherChanged;
        }

        protected override void SetFogValue()
        {
            if (_dataBusService.IsServiceReady == false || ObjectUtil.IsNull(_fogEnvironment))
            {
                return;
            }

            float fogValue = 0f;
            // Under a roof the density is zeroed without the base class's _firstPass check, and
            // the preset is not recorded as computed.
            if (UnderRoof)
            {
                if (ObjectUtil.IsNotNull(_currentWeatherType))
                    _currentWeatherType.fogDensity = 0f;
                return;
            }
            
            // Example: with the modifier applied, BASE 0.0004, dipped beam on with LIGHTS_LOW
            // 0.0001 and a preset density of 0.0003, the preset ends at 0.0008.
            UpdateFogValueWithDensity(ref fogValue);
            UpdateFogValueWithLights(ref fogValue);
            UpdateCurrentWeatherFogDensity(fogValue);
        }

        private void InitializeNet()
        {
            _netMessage.RegisterClientMessageHandler<EnvironmentFogNetMessage>(NetMessageType.ENVIRONMENT_FOG_LEVEL, ReceiveFog);
        }

        private void ReceiveFog(BaseNetMessage netMessage)
        {
            // The as cast gives null for any other message type, and the property access then
            // throws. The density carried in the message is not used; the fog is recomputed here.
            UnderRoof = (netMessage as EnvironmentFogNetMessage).IsUnderRoof;
        }
    }
}
