/*
 * Reports the driving camera type; its register and unregister methods do nothing.
 */
using TellaDor.Services;
using UnityEngine;

public class ReplayCameraDescriptor : MonoBehaviour
{
    public CAMERA_TYPES CameraType => CAMERA_TYPES.DRIVING_CAMERA;

    protected void RegisterCamera()
    {

    }

    protected void UnregisterCamera()
    {

    }
}
