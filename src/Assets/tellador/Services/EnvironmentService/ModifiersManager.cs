using TellaDor.SimulatorModes;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Base of the modifiers managers, and the manager of the kinds that only change what the rest of the
    /// simulator reads (the preset applied, the wind intensity): it keeps the preset and whether it is applied.
    /// The kinds that change the scene (FogManagerSim...) derive from it.
    /// </summary>
    public class ModifiersManager : IModifiersManager
    {
        protected EnvironmentParams.TModifiers _modifierManagerType = EnvironmentParams.TModifiers.NONE;

        [Inject]
        protected ISimulatorModes _simulatorModes;

        [InjectOptional]
        protected IDataBusService _dataBusService;

        [Inject]
        protected INetworkMessageService _netMessage;

        /// <summary>
        /// The vehicles, whose lights the instructor's managers follow (FogManagerPI).
        /// </summary>
        [InjectOptional]
        protected VehicleDynamics.IVehicleService _vehicleService;

        /// <summary>
        /// The replay, whose vehicle's lights the replay's managers follow (FogManagerPI).
        /// </summary>
        [InjectOptional]
        protected ISceneReplayService _sceneReplayService;

        protected IModifierEnvironment _preset;

        protected ModifiersManager()
        {
        }

        public ModifiersManager(EnvironmentParams.TModifiers modifierType)
        {
            _modifierManagerType = modifierType;
        }

        public EnvironmentParams.TModifiers ModifiersType
        {
            get { return _modifierManagerType; }
        }

        public bool IsApplied { get; protected set; }

        public virtual bool UnderRoof { get; set; }

        public virtual void SetPresetDefault(IModifierEnvironment modifier)
        {
            _preset = modifier;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            IsApplied = true;
        }

        public virtual void Revert()
        {
            IsApplied = false;
        }

        /// <summary>
        /// The wind's intensity goes up to HIGH; the other kinds have no intensity of their own.
        /// </summary>
        public virtual bool UpIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity newIntensity)
        {
            newIntensity = environmentConfigurationOverride.CurrentIntensityWind;
            if (_modifierManagerType != EnvironmentParams.TModifiers.WIND || newIntensity == EnvironmentParams.TIntensity.HIGH)
            {
                return false;
            }

            newIntensity++;
            return true;
        }

        /// <summary>
        /// The wind's intensity goes down to NONE (no wind); the other kinds have no intensity of their own.
        /// </summary>
        public virtual bool DownIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity newIntensity)
        {
            newIntensity = environmentConfigurationOverride.CurrentIntensityWind;
            if (_modifierManagerType != EnvironmentParams.TModifiers.WIND || newIntensity == EnvironmentParams.TIntensity.NONE)
            {
                return false;
            }

            newIntensity--;
            return true;
        }

        public virtual void Dispose()
        {
        }
    }
}
