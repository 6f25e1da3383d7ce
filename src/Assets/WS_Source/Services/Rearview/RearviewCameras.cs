using UnityEngine;

/// <summary>
/// The camera of one mirror. While the trainee adjusts that mirror (Activate .. DeActivate) the two adjust axes
/// turn the camera around its rest orientation, within a limited angle.
/// </summary>
public class RearviewCameras : MonoBehaviour
{
    public bool InvertHAxis;
    public bool InvertVAxis;

    [Tooltip("Degrees a second the camera turns at full axis")]
    public float rotationSpeed = 10f;

    [Tooltip("Largest turn, in degrees, from the rest orientation on each axis")]
    public float maxAngle = 15f;

    private bool _active;
    private float _yaw;
    private float _pitch;
    private Quaternion _restRotation = Quaternion.identity;
    private bool _restTaken;

    public bool IsActive
    {
        get { return _active; }
    }

    /// <summary>
    /// Starts adjusting this mirror.
    /// </summary>
    public void Activate()
    {
        if (!_restTaken)
        {
            _restRotation = transform.localRotation;
            _restTaken = true;
        }

        _active = true;
    }

    /// <summary>
    /// Stops adjusting this mirror; the camera keeps the orientation it was given.
    /// </summary>
    public void DeActivate()
    {
        _active = false;
    }

    /// <summary>
    /// Turns the camera by the adjust axes (-1..1) over the frame's time, while the mirror is being adjusted.
    /// </summary>
    public void SetInput(float hAxis, float vAxis)
    {
        if (!_active)
        {
            return;
        }

        float h = InvertHAxis ? -hAxis : hAxis;
        float v = InvertVAxis ? -vAxis : vAxis;

        _yaw = Mathf.Clamp(_yaw + h * rotationSpeed * Time.deltaTime, -maxAngle, maxAngle);
        _pitch = Mathf.Clamp(_pitch - v * rotationSpeed * Time.deltaTime, -maxAngle, maxAngle);

        transform.localRotation = _restRotation * Quaternion.Euler(_pitch, _yaw, 0f);
    }
}
