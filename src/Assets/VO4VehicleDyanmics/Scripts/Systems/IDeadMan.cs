namespace VehicleDynamics
{
    /// <summary>
    /// The dead man's pedal of a forklift: the machine only moves while the operator keeps it pressed.
    /// </summary>
    public interface IDeadMan
    {
        /// <summary>True while the pedal is pressed (the operator is at the controls).</summary>
        bool IsDead { get; set; }
    }
}
