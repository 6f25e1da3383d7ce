
namespace VehicleDynamics
{
    public interface IClutch
    {
        float NormalizedClutch { get; set; }
    }
}
