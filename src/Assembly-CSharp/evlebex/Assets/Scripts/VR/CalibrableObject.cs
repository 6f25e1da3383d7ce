/*
 * Moves a VR piece to its calibrated local position once the scene VR service is ready. At
 * injection it either runs OnVrReady at once or subscribes it to OnServiceReady. OnVrReady then
 * asks the global VR service for this piece's position and applies it unless the position equals
 * INVALID_POSITION.
 */
using UnityEngine;
using TellaDor.Log;
using TellaDor.Services.VR;
using Zenject;

public class CalibrableObject : MonoBehaviour 
{
    public enum CalibrablePiece { Wheel, Handlers, Throne, ParkingBrake };
    public CalibrablePiece piece;

    IGlobalVRService globalVrService; ISceneVRService vrService;

    [Inject]
    void OnInject(ISceneVRService vrService, IGlobalVRService globalVrService)
    {
        this.vrService = vrService;
        this.globalVrService = globalVrService;
        if (vrService.IsServiceReady)
        {
            // Passing null marks a direct call, so OnVrReady skips the unsubscribe for an event it
            // never joined.
            OnVrReady(null);
        }
        else
        {
            vrService.OnServiceReady += OnVrReady;
        }
    }

    void OnVrReady(TellaDor.Services.IService service)
    {
        if (service != null)
        {
            vrService.OnServiceReady -= OnVrReady;
        }
        Vector3 pos = globalVrService.GetCalibratedPosition(piece);
        // Unity's Vector3 != compares with a small tolerance, not exact equality.
        if (pos != INVALID_POSITION)
        {
            ApplyValue(pos);
        }
    }

    public static Vector3 INVALID_POSITION = new Vector3(5000, 5000, 5000);
    public void ApplyValue(Vector3 position)
    {
        this.transform.localPosition = position;
    }
}
