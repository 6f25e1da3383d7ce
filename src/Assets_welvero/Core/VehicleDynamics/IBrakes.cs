namespace VehicleDynamics
{
    public interface IBrakes : IVehiclePhysicsReliant
    {
        float NormalizedBrakeTorque { get; set; }

        float Effectiveness { get; set; }

        /// <summary>True while some part (a ramp, a door...) keeps the brakes locked.</summary>
        bool IsBlocked { get; }

        void SetBrakesInput(float ratio);

        void SetHandbrakeInput(float ratio);

        void Block(object obj);

        void Unblock(object obj);

        void ForceUnblock();
    }
}
