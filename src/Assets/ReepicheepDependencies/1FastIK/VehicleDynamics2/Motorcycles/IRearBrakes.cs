namespace VehicleDynamics
{
    /// <summary>
    /// The rear brake of a motorbike (the brake pedal), 0 (released) .. 1 (fully pressed).
    /// </summary>
    public interface IRearBrakes
    {
        float Input { get; }

        void SetInput(float ratio);
    }
}
