/*
 * Renders registered extra cameras by hand, spreading them over three consecutive frames so each
 * camera is drawn once every three frames. Cameras come in through SubscribeCamera, each with a
 * renderer used for visibility tests and a rotating target display. InitializeInScene starts the
 * UpdateCameras coroutine, which waits until at least one camera exists and the camera service is
 * ready, then loops until stopped; EnableCameras pauses that loop and FinalizeInScene stops it. In
 * VR a camera is skipped when its renderer lies outside the main camera's view.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.VR;
using UnityEngine;
using UnityEngine.XR;
using Zenject;
using Object = UnityEngine.Object;


public class FrameRateService : MonoService, IFrameRateService
{
    private List<Camera> _camerasToRender = new List<Camera>();
    private Dictionary<Camera, Renderer> _renderers = new Dictionary<Camera, Renderer>();

    [Inject]
    IAWSCameraService cameraService;

    [Inject]
    private IGlobalVRService globalVrService;

    int _cameraToUpdate;
    int thirdCamerasCount = 3;
    int currentDisplay = 1;

    bool systemEnabled = true;

    public void SubscribeCamera(Camera camera, float minFPS, float maxFPS, Renderer rearviewRenderer)
    {
        // Dictionary.Add throws if the same camera is subscribed twice.
        _renderers.Add(camera, rearviewRenderer);

        _camerasToRender.Add(camera);
        // Target displays cycle 1, 2, 3, 1, ...: the fourth camera gets display 1 again.
        camera.targetDisplay = currentDisplay++;

        if (currentDisplay > 3)
        {
            currentDisplay = 1;
        }
    }

    public void EnableCameras(bool enable)
    {
        systemEnabled = enable;
    }

    IEnumerator UpdateCameras()
    {
        var disabledWait = new WaitForSeconds(0.1f);

        // Poll every 0.1 s until there is something to render and the main camera can be looked
        // up.
        while (_camerasToRender.Count == 0 || !cameraService.IsServiceReady)
        {
            yield return disabledWait;
        }

        var isVr = globalVrService.IsVR();

        // Integer division puts any remainder in the last group: with 10 cameras the groups hold
        // 3, 3 and 4; with 2 cameras the first two groups are empty and the last holds both.
        thirdCamerasCount = _camerasToRender.Count / 3;
        var firstThird = new List<Camera>(thirdCamerasCount);
        var secondThird = new List<Camera>(thirdCamerasCount);
        var thirdThird = new List<Camera>(thirdCamerasCount);

        for (int i = 0; i < thirdCamerasCount; i++)
        {
            firstThird.Add(_camerasToRender[i]);
        }

        for (int i = thirdCamerasCount; i < thirdCamerasCount * 2; i++)
        {
            secondThird.Add(_camerasToRender[i]);
        }

        for (int i = thirdCamerasCount * 2; i < _camerasToRender.Count; i++)
        {
            thirdThird.Add(_camerasToRender[i]);
        }

        var builtCount = _camerasToRender.Count;
        var mainCamera = cameraService.MainCamera.GetComponentInChildren<Camera>();

        while (true)
        {
            if (!systemEnabled)
            {
                yield return disabledWait;
                continue;
            }

            // Cameras subscribed after the loop started are picked up by rebuilding the three
            // groups with the same split.
            if (_camerasToRender.Count != builtCount)
            {
                builtCount = _camerasToRender.Count;
                thirdCamerasCount = builtCount / 3;
                firstThird = _camerasToRender.GetRange(0, thirdCamerasCount);
                secondThird = _camerasToRender.GetRange(thirdCamerasCount, thirdCamerasCount);
                thirdThird = _camerasToRender.GetRange(thirdCamerasCount * 2, builtCount - thirdCamerasCount * 2);
            }

            // One group per frame; each yield return null waits for the next frame before the next
            // group renders.
            UpdateCameras(firstThird, isVr, mainCamera);
            yield return null;

            UpdateCameras(secondThird, isVr, mainCamera);
            yield return null;

            UpdateCameras(thirdThird, isVr, mainCamera);
            yield return null;
        }
    }

    private void UpdateCameras(List<Camera> currentHalf, bool isVr, Camera mainCamera)
    {
        foreach (var camera in currentHalf)
        {
            // Outside VR every camera in the group renders; in VR only those whose renderer bounds
            // intersect the main camera frustum.
            if (isVr && !IsVisibleFrom(_renderers[camera], mainCamera))
            {
                continue;
            }

            camera.Render();
        }
    }

    #region IService implementation

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;

    /// <summary>
    ///     Call to initialize the service in the current scene, always set the exception raised if
    ///     initialization failed. OnServiceReady(this) must be called at the final of the process
    ///     or if the service could'nt be initialized OnServiceFailed(this) should be called with
    ///     the appropiate parameters
    /// </summary>
    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        if (CheckInstance())
        {
            if (OnServiceFailed != null)
            {
                OnServiceFailed(this,
                    19,
                    1,
                    string.Format("Service {0} has been instanced twice", ServiceName));
            }

            return;
        }
        // Replaces the list before the coroutine starts, dropping any cameras subscribed earlier.
        _camerasToRender = new List<Camera>();
        StartCoroutine(UpdateCameras());
        IsServiceReady = true;

        if (OnServiceReady != null)
        {
            OnServiceReady(this);
        }
    }

    /// <summary>
    ///     Call when the service has to do some treatment when the exercise end scene is loaded
    /// </summary>
    public void OnExerciseEndInScene()
    {
        IsServiceReady = false;
    }

    /// <summary>
    ///     Call to clean up service resources in the current scene, this method must allow the service
    ///     to be initialized again
    /// </summary>
    public void FinalizeInScene()
    {
        // Stopping the coroutine first keeps it from reading the list after it is set to null.
        StopAllCoroutines();
        _camerasToRender.Clear();
        _camerasToRender = null;
    }

    bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), renderer.bounds);
    }

    #endregion
}
