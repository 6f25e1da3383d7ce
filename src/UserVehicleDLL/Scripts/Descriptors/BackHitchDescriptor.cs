/// <summary>
/// The descriptor for the hitch of the back cars
/// </summary>
public class BackHitchDescriptor : HitchDescriptor
{
    public DirectTransformTracking hitchTracking;

    /// <summary>
    /// Makes this car's hitch tracker follow the front car's hitch.
    /// </summary>
    public void Solve(HitchDescriptor front)
    {
        hitchTracking.target = front.hitch;
    }
}
