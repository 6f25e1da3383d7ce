namespace VehicleDynamics
{
    public interface IIgnitionController
    {
        event KeyStatusChange OnKeyStatusChange;

        /// <summary>The state the vehicle is in (the key may be refused while ignition is blocked).</summary>
        IgnitionState Status { get; }

        /// <summary>Where the trainee put the key.</summary>
        IgnitionState KeyStatus { get; }

        bool IsBlocked { get; }

        void SetKeyStatus(IgnitionState newStatus);

        void SetBlocked(bool isBlocked);
    }
}
