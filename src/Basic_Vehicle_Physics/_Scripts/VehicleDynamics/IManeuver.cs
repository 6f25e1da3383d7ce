namespace VehicleDynamics
{
    public interface IManeuver
    {
        void SetInput(float input);
    }
}
