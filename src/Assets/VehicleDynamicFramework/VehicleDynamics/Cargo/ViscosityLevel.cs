namespace VehicleDynamics.Cargo
{
    /// <summary>How much a liquid load sloshes (the exercise's CHARGE_VISCOSITY parameter).</summary>
    public enum ViscosityLevel
    {
        Low,
        Mid,
        High
    }
}
