namespace VehicleDynamics
{
    /// <summary>
    /// The driver's controls as the vehicle physics sees them (pedals normalized 0..1, steer -1..1).
    /// </summary>
    public interface IVehicleInput
    {
        float Throttle();

        float Steer();

        float ClutchPedal();

        float FrontBrake();

        float RearBrake();

        bool IsBraking();

        bool IsHandbrake();

        /// <summary>Ignition key position on the physics data bus (-1 off, 0 contact, 1 start).</summary>
        int KeyState();

        /// <summary>Whether the brake now applied is only the hidden (automatic) one, not the driver's.</summary>
        bool IsHiddenBrake();

        void SetClutchPedal(float ratio);

        /// <summary>Brake applied by the simulator itself (e.g. a machine standing in neutral), not shown as a pedal.</summary>
        void SetHiddenBrake(float ratio);
    }
}
