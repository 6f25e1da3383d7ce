/*
 * Groups the motorcycle input modules as fields for the base class to gather. Steering and each
 * brake use a plain AxisInput, while throttle and clutch use ThresholdAxisInput.
 */
namespace VehicleDynamics.Input
{
    /// <summary>
    /// Deprecated class. You can find information in <see cref="EveryInputController"/>
    /// </summary>
    public class MotorcycleInput : VehicleDynamicsProBasicInput
    {
        // Submodules
        public AxisInput steeringWheel;
        public ThresholdAxisInput throttle;
        public ThresholdAxisInput clutch;
        public MotorcycleIgnitionInput ignition;
        public SimpleGearInput geabox;
        public AxisInput frontBrake;
        public AxisInput rearBrake;
        public LeanInput lean;
        public kickstandInput kickstand;
        public ManeuverInput maneuver;
        public FallOffInput fallOff;
    }
}
