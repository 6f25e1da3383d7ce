/// <summary>
/// The descriptor for the hitch of the first car
/// </summary>
public class HitchDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// The front car's hitch; BackHitchDescriptor.Solve points the back car's tracker at it.
    /// </summary>
    public UnityEngine.Transform hitch;
}
