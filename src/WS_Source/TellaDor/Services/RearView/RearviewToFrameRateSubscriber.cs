/*
 * Hooks a mirror camera into the frame rate service once both the rearview and frame rate services
 * are ready and the parent RearviewDescriptor has finished setup. The camera is subscribed once
 * for each rearview set whose configuration id equals the descriptor's IdConfig, together with the
 * descriptor's mirror renderer.
 */
using TellaDor;
using TellaDor.Log;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class RearviewToFrameRateSubscriber : MonoBehaviour
{
    [Inject]
    IRearviewService rearviewService;

    [Inject]
    IFrameRateService frameRateService;

    bool rearview, framerate;

    RearviewDescriptor rwDescriptor;

    [Inject]
    private void PrepareToSubscribe()
    {
        rearviewService.OnServiceReady += CheckIfCanSubscribe;
        frameRateService.OnServiceReady += CheckIfCanSubscribe;

        // Services that were ready before subscribing never raise the event again, so their state
        // is checked directly.
        if (rearviewService.IsServiceReady) CheckIfCanSubscribe(rearviewService);
        if (frameRateService.IsServiceReady) CheckIfCanSubscribe(frameRateService);
    }

    void CheckIfCanSubscribe(IService service)
    {
        // Flags are sticky: a ready service is identified by ServiceName and stays marked once
        // seen.
        rearview = service.ServiceName == rearviewService.ServiceName || rearview;
        framerate = service.ServiceName == frameRateService.ServiceName || framerate;

        

        if(rearview && framerate)
        {
            Subscribe();
        }
    }

    void Subscribe()
    {
        rwDescriptor = GetComponentInParent<RearviewDescriptor>();

        if (ObjectUtil.IsNull(rwDescriptor))
        {
            Debug.Log(gameObject.name + " checking " + gameObject.transform.parent.gameObject.name + " and rwDescriptor is null!!!");
            return;
        }

        rwDescriptor.OnReady += ApplyRearview;
        
        if (rwDescriptor.IsReady)
        {
            ApplyRearview();
        }
    }

    void ApplyRearview()
    {
        // Unsubscribes first so a later OnReady does not subscribe the camera again.
        rwDescriptor.OnReady -= ApplyRearview;
        string currentConfigId = rwDescriptor.IdConfig;

        foreach (var rearviewSet in rearviewService.GetConfigurations().SetsRearviews)
        {
            if (rearviewSet.ConfigurationId == currentConfigId)
            {
                frameRateService.SubscribeCamera(GetComponent<Camera>(), rearviewSet.MinFpsRequired, rearviewSet.MaxFpsRequired, rwDescriptor.rearviewRenderer);
            }
        }
    }

}
