/*
 * Rear bellows descriptor whose Solve wires its tracking components to a front BellowsDescriptor.
 */
using UnityEngine;

/// <summary>
/// Back bellows descriptor. Solve the front bellows value
/// </summary>
public class BackBellowsDescriptor : BellowsDescriptor
{
    public SkinnedMeshRenderer mesh;
    public InterpolatedRotationTracking middle;
    public DirectTransformTracking bellowsTracking;
    public DirectTransformTracking platformTracking;
    
    /// <summary>
    /// Only sets targets: middle spans the front bellows and this one's, while the other two follow
    /// the front bellows and platform.
    /// </summary>
    public void Solve(BellowsDescriptor front)
    {
        middle.target1 = front.bellows;
        middle.target2 = this.bellows;        
        bellowsTracking.target = front.bellows;
        platformTracking.target = front.platform;
    }        
}
