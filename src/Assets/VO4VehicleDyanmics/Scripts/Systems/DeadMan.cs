using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// The dead man's pedal of a forklift, a part of the component-based model under the vehicle's root: whether the
    /// operator keeps it pressed (its input module sets it).
    /// </summary>
    public class DeadMan : BaseVehicleComponent, IDeadMan
    {
        public bool IsDead { get; set; }
    }
}
