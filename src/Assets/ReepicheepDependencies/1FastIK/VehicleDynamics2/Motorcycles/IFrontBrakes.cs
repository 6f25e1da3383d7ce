namespace VehicleDynamics
{
    /// <summary>
    /// The front brake of a motorbike (the brake lever), 0 (released) .. 1 (fully pulled).
    /// </summary>
    public interface IFrontBrakes
    {
        float Input { get; }

        void SetInput(float ratio);
    }
}
