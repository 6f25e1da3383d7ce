namespace VehicleDynamics
{
    /// <summary>
    /// Driving aids of a 4x4 pickup: the rear differential lock only engages at walking pace, and while it is locked
    /// traction control (ASR) and stability control (ESP) stand down, as they would fight the locked axle.
    /// </summary>
    public class PickupAidsController : AidsController
    {
        const float MaxSpeedToLockInKmH = 8f;

        protected override bool CanLockDifferential()
        {
            return SpeedInKmPerHour() <= MaxSpeedToLockInKmH;
        }

        protected override bool SuspendsAsrAndEsp()
        {
            return IsDifferentialLockActive;
        }
    }
}
