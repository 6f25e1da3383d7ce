namespace VehicleDynamics
{
    public interface IHydraulicRPMControl
    {
        bool IsIdling { get; }

        void SetAccelerator(float value);

        void SetMode(HydraulicRPMControl.Mode newMode);

        void UpdateIdlingMode(bool IdlingMode);
    }
}
