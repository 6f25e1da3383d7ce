/*
 * Groups the road-vehicle input modules as fields for the base class to gather and drive.
 * DoorsInput and DoorsWithRampInput both read the main-door action.
 */
namespace VehicleDynamics.Input
{
    /// <summary>
    /// Deprecated class. You can find information in <see cref="EveryInputController"/>
    /// </summary>
    public class MotorVehicleInput : VehicleDynamicsProBasicInput
    {
        // Submodules
        public SteeringWheelInput steeringWheel;
        public AxisInput throttle;
        public ClutchInput clutch;
        public VehicleKeyInput ignition;
        public BrakesInput brakes;
        public GearInput gearInput;
        public SpeedControlInput speedControl;
        public AidsInput aidsInput;
        public CargoInput cargoInput;
        public DoorsInput doorsInput;
        public DoorsWithRampInput doorsWithramp;
    }
}
