/*
 * Holds the machinery input modules as public fields, which the base class gathers, injects and
 * drives. Unlike EveryInputController, it carries MachineryBrakesInput, RipperInput and
 * MachineryBladeInput. It also holds its key ignition in a field named ignitionInput.
 */
using VehicleDynamics.Input;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// Deprecated class. You can find information in <see cref="EveryInputController"/>
    /// </summary>
    public class MachineryInput : VehicleDynamicsProBasicInput
    {
        // Submodules
        public VehicleKeyInput ignitionInput;
        public WheelLoaderInput wheelLoaderInput;
        public DumperInput dumperInput;
        public TracksInput tracksInput;
        public ExcavatorInput excavatorInput;
        public ExcavatorLoaderInput excavatorLoaderInput;
        public BackhoeLoaderInput backhoeLoaderInput;
        public StabilizersInput stabilizersInput;
        public RabbitTurtleInput rabbitTurtleInput;
        public TwoThrottleModesInput twoThrottleModesInput;
        public MachineryBrakesInput machineryBrakes;
        public RipperInput ripperInput;
        public MachineryBladeInput machineryBladeInput;
        public RigidFrameHaulerInput rigidFrameHaulerInput;
        public SafetySpeedLimiterInput safetySpeedLimiterInput;
        public AutoSpeedModeInput autoSpeedMode;
        public RigidFrameHaulerBrakesInput rigidFrameHaulerBrakes;
        public HydraulicRpmModeInput hydraulicRpmModeInput;
        public HydraulicExcavatorIgnitionInput hydraulicExcavatorIgnitionInput;
    }
}
