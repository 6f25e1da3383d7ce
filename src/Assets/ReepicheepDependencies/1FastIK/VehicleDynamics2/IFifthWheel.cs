namespace VehicleDynamics
{
    /// <summary>
    /// The fifth wheel of a tractor unit, where a semi-trailer couples.
    /// </summary>
    public interface IFifthWheel
    {
        /// <summary>A trailer is coupled (jointed) to the tractor.</summary>
        bool IsCoupled { get; }
    }
}
