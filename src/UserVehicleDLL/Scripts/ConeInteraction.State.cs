using UnityEngine;

public partial class ConeInteraction
{
    // Where the cone stood when the scene started: a respawn of the user vehicle puts it back there.
    private Vector3 originalPosition;
    private Quaternion originalRotation;

    // The push given to the cone when the vehicle knocks it down.
    private Vector3 knockSpeed;
    private Vector3 knockTorque;
}
