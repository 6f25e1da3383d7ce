using UnityEngine;

/// <summary>
/// Keeps this transform on its target: every frame, once the target has moved, it copies the target's
/// world position and rotation. Used to glue a piece of a back car (hitch, bellows, platform) to the
/// matching piece of the car in front. Does nothing while no target is set.
/// </summary>
public class DirectTransformTracking : MonoBehaviour
{
    public Transform target;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        transform.SetPositionAndRotation(target.position, target.rotation);
    }
}
