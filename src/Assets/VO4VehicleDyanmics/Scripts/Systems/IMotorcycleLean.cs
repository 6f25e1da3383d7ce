namespace VehicleDynamics
{
    public interface IMotorcycleLean
    {
        float LeanInput { get; set; }
    }
}
