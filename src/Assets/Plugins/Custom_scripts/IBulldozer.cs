namespace VehicleDynamics
{
    public interface IBulldozer
    {
        float DeceleratorControlInput { get; }

        float IdleControlInput { get; }

        bool IsContraRotating { get; set; }

        void SetDeceleratorInput(float input);

        void SetIdleControlInput(float input);
    }
}
