/*
 * Gives one component a public field for each input module type, so it can serve any vehicle. The
 * base Init gathers these module fields, keeps those whose module is enabled, injects them and
 * later passes them the vehicle. Modules left disabled in the inspector are therefore never
 * updated. Each module's Init looks up its own interior component on the vehicle.
 */
namespace VehicleDynamics.Input
{
    using Rewired;
    using TellaDor.Services;
    using UnityEngine;
    using UnityEngine.Serialization;

    /// <summary>
    /// Control centralization of every type of vehicle.
    /// </summary>
    public class EveryInputController : VehicleDynamicsProBasicInput
    {
        public AidsInput aidsInput;
        public AxisInput axisInput;
        public BrakesInput brakesInput;
        public BreakdownInput breakdownInput;
        public ButtonInput buttonInput;
        public CargoInput cargoInput;
        public DoorsInput doorsInput;
        public DumperInput dumperInput;
        public ExcavatorInput excavatorInput;
        public ExcavatorLoaderInput excavatorLoaderInput;
        public FallOffInput fallOffInput;
        public GearInput gearInput;
        public kickstandInput kickstandInput;
        public LeanInput leanInput;
        public ManeuverInput maneuverInput;
        public MotorcycleIgnitionInput motorcycleIgnitionInput;
        public SimpleGearInput simpleGearInput;
        public SnowPlowInput snowPlowInput;
        public SpeedControlInput speedControlInput;
        public SteeringWheelInput steeringWheelInput;
        public ThresholdAxisInput thresholdAxisInput;
        public TracksInput tracksInput;
        public TrailerBrakesInput trailerBrakesInput;
        public VehicleKeyInput vehicleKeyInput;
        public WheelLoaderInput wheelLoaderInput;
        public BackhoeLoaderInput backhoeLoaderInput;
        public StabilizersInput stabilizersInput;
        public RabbitTurtleInput rabbitTurtleInput;
        public TwoThrottleModesInput twoThrottleModesInput;
        public RigidFrameHaulerInput rigidFrameHaulerInput;
        public SafetySpeedLimiterInput safetySpeedLimiterInput;
        public AutoSpeedModeInput autoSpeedMode;
        public RigidFrameHaulerBrakesInput rigidFrameHaulerBrakes;
        public HydraulicRpmModeInput hydraulicRpmModeInput;
        /// <summary>
        /// Modules are found from this object's fields, so a new module type only needs a field
        /// here to be gathered and driven.
        /// </summary>
        public HydraulicExcavatorIgnitionInput hydraulicExcavatorIgnitionInput;
    }
}
