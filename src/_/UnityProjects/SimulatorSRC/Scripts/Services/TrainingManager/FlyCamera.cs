using UnityEngine;

/// <summary>
/// Marks the Training Manager editor camera as able to fly freely over the scenery (3D mode); the flight
/// itself is done by the camera's FSM (Fly3DCameraAction), which looks at the scenery from 45 degrees.
/// </summary>
public class FlyCamera : MonoBehaviour
{
    public Vector3 ViewAngles = new Vector3(45f, 0f, 0f);

    private void OnEnable()
    {
        transform.rotation = Quaternion.Euler(ViewAngles);
    }
}
