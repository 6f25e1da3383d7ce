namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// The suspension failure breakdown (Id.SuspensionFailure): the controller sends it when the suspension breaks
    /// down or is repaired, so the suspension animation can freeze the broken absorber.
    /// </summary>
    [System.Serializable]
    public class SuspensionFailure : Breakdown
    {
        public SuspensionFailure() : base(Id.SuspensionFailure)
        {
        }

        public SuspensionFailure(bool isBrokenDown) : base(Id.SuspensionFailure, isBrokenDown)
        {
        }
    }
}
