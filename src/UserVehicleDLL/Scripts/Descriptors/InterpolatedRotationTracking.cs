using UnityEngine;

/// <summary>
/// Turns this transform halfway between the rotations of two targets every frame, as the middle
/// section of the bellows between two cars does. Does nothing while either target is missing.
/// </summary>
public class InterpolatedRotationTracking : MonoBehaviour
{
    private const float Halfway = 0.5f;

    public Transform target1;
    public Transform target2;

    private void LateUpdate()
    {
        if (target1 == null || target2 == null)
        {
            return;
        }

        transform.rotation = Quaternion.Slerp(target1.rotation, target2.rotation, Halfway);
    }
}
