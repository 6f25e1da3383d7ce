using UnityEngine;
/// <summary>
/// Store the animators of the left and right tracks and the values to turn wheel speed into animation speed
/// </summary>
public class TracksDescriptor : BaseVehicleDescriptor
{
    [NotNull]
    public Animator leftTrack;

    [NotNull]
    public Animator rightTrack;

    /// <summary>Length of the track run by one loop of the move clip (m).</summary>
    public float trackLength = 1f;

    /// <summary>Length of the move clip (s).</summary>
    public float moveClipLength = 1f;
}
