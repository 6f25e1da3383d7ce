namespace VehicleDynamics
{
    /// <summary>
    /// The driving aids of a vehicle: ABS, ASR (traction control), ESP (stability control) and the differential lock.
    /// "Enabled" is whether the vehicle has the aid; "active" is whether it is switched on; "engaged" is whether it is
    /// acting right now.
    /// </summary>
    public interface IAids
    {
        bool IsAbsActive { get; }

        bool IsAsrActive { get; }

        bool IsEspActive { get; }

        bool IsDifferentialLockActive { get; }

        bool IsAsrEngaged { get; }

        bool IsEspEngaged { get; }

        void SetAbsEnabled(bool enabled);

        void SetAsrEnabled(bool enabled);

        void SetEspEnabled(bool enabled);

        void SetAbsActive(bool active);

        void SetAsrActive(bool active);

        void SetEspActive(bool active);

        void SetDifferentialLockActive(bool active);
    }
}
