namespace VehicleDynamics.Input
{
    /// <summary>
    /// Deprecated class. You can find information in <see cref="EveryInputController"/>
    /// </summary>
    public class TrailerInput : VehicleDynamicsProBasicInput
    {
        /// <summary>
        /// BaseInput's field scan finds these modules, which run only if enabled.
        /// </summary>
        public TrailerBrakesInput brakes;
        public AidsInput aidsInput;
        public CargoInput cargoInput;
        public DoorsInput doorsInput;
    }

}
