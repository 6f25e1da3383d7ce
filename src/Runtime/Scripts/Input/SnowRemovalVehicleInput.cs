namespace VehicleDynamics.Input
{
    /// <summary>
    /// Deprecated class. You can find information in <see cref="EveryInputController"/>
    /// </summary>
    public class SnowRemovalVehicleInput : VehicleDynamicsProBasicInput
    {
        /// <summary>
        /// BaseInput's field scan finds this module, which runs only if enabled.
        /// </summary>
        public SnowPlowInput snowPlowInput;
    }
}
