using UnityEngine;

/// <summary>
/// Marks the Training Manager editor camera as a top-down map view (2D mode); the panning and the zoom
/// are done by the camera's FSM (Fly2DCameraAction), which keeps the camera looking straight down.
/// </summary>
public class OrthoCamera : MonoBehaviour
{
    private void OnEnable()
    {
        transform.rotation = Quaternion.Euler(90f, 0f, 0f);
    }
}
