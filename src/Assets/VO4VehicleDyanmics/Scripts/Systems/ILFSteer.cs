namespace VehicleDynamics
{
    /// <summary>
    /// The steering of a lateral forklift: the wheel angle in degrees and its change this frame.
    /// </summary>
    public interface ILFSteer
    {
        LateralForkliftWheelMode WheelMode { get; set; }

        float WheelAngle { get; set; }

        float DeltaAngle { get; set; }
    }
}
