namespace VehicleDynamics
{
    /// <summary>
    /// Driving aids of a motorbike: ABS and traction control (ASR); it has no differential to lock.
    /// </summary>
    public class MotorcycleAidsController : AidsController
    {
        protected override bool CanLockDifferential()
        {
            return false;
        }
    }
}
