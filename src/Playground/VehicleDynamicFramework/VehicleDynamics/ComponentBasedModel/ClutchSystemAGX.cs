/*
 * Exposes a settable normalized clutch value as a vehicle component with no other behaviour.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public class ClutchSystemAGX : BaseVehicleComponent, IClutch
    {
        public float NormalizedClutch { get; set; }
    }
}
