
namespace VehicleDynamics.ComponentBasedModel
{
    public interface IClutch
    {
        float NormalizedClutch { get; set; }
    }
}
