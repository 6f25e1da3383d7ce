/*
 * Sets up one mirror: it finds the vehicle's render texture and mirror renderer matching its
 * serialized texture, parents the injected rearview camera to itself, renders that camera into the
 * texture and registers itself with the rearview service. Outside replay, setup waits for the
 * vehicle service's ready callback; during replay it runs at injection time and reads the replay
 * copy of the vehicle. When done it sets IsReady and raises OnReady, so listeners that arrive
 * before or after setup can both react.
 */
using TellaDor;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.HUD;
using System;
using UnityEngine;
using Zenject;
using VehicleDynamics;

public class RearviewDescriptor : MonoBehaviour
{
    protected IExtendedLogger logger = LogManager.Instance.GetLogger();

    [SerializeField]
    private string descriptionKey = string.Empty;
    public string DescriptionKey => descriptionKey;

    [SerializeField]
    private string idConfig = string.Empty;
    public string IdConfig => idConfig;

    [SerializeField]
    private int idOrder;
    public int IdOrder => idOrder;

    [SerializeField]
    private bool hasCanvas;
    [SerializeField]
    private GameObject canvasPrefab;

    [SerializeField]
    private bool isRightRearview;


    public bool InvertHAxis;
    public bool InvertVAxis;

    public RenderTexture targetRenderTexture;

    public Renderer rearviewRenderer;

    [Inject]
    private IRearviewService _rearviewService;
    [Inject]
    private IVehicleService vehicleService;
    [InjectOptional]
    private ISceneReplayService replayService;
    [Inject]
    private RearviewCameras rearviewCamera;
    [Inject]
    private DiContainer container;
    public RearviewCameras RearviewCamera => rearviewCamera;
    private GameObject goCanvas;

    public bool IsCullingRearview;

    public event Action OnReady;

    public bool IsReady
    {
        get;
        set;
    }

    [Inject]
    private void AddRearview()
    {
        // With no replay service the main vehicle may not exist yet, so Init is deferred to the
        // vehicle ready callback.
        if(ObjectUtil.IsNull(replayService))
        {
            vehicleService.SubscribeVehicleReady(Init);
            return;
        }

        Init();
    }

    private void Init()
    {
        GetTextureFromVehicle();

        AddChild(rearviewCamera.transform);

        rearviewCamera.InvertHAxis = InvertHAxis;
        rearviewCamera.InvertVAxis = InvertVAxis;
        SetRenderTexture();

        _rearviewService.AddRearview(this);

        if (hasCanvas && ObjectUtil.IsNotNull(canvasPrefab))
        {
            AddCanvas();
        }

        IsReady = true;

        if (ObjectUtil.IsNotNull(OnReady))
        {
            OnReady.Invoke();
        }
    }

    private void GetTextureFromVehicle()
    {
        // The rearviews descriptor comes from the live main vehicle, or from the replay objects
        // when a replay service is injected.
        var mainVehicle = ObjectUtil.IsNull(replayService) ? vehicleService.MainVehicle.GetComponentInVehicle<VehicleRearviewsDescriptor>() : replayService.FindReplayObjectOfType<VehicleRearviewsDescriptor>();

        foreach (var vehicleRearview in mainVehicle.rearviews)
        {
            if (ObjectUtil.IsNull(vehicleRearview) || ObjectUtil.IsNull(targetRenderTexture))
            {
                continue;
            }

            // The serialized texture only names the slot; it is swapped for the vehicle's texture
            // with the same name, so the camera renders into the one the vehicle uses.
            if (!Equals(vehicleRearview.name, targetRenderTexture.name))
            {
                continue;
            }

            targetRenderTexture = vehicleRearview;


            break;
        }

        foreach (var vehicleRearviewRenderer in mainVehicle.rearviewsRenderers)
        {
            foreach (var material in vehicleRearviewRenderer.sharedMaterials)
            {
                if(ObjectUtil.IsNull(material))
                {
                    Debug.LogError("Hay materiales nulos en " + vehicleRearviewRenderer.name);
                    continue;
                }

                // Matches by substring of the material name. The break leaves only the material
                // loop, so when several renderers match, the last one checked is kept.
                if (!material.name.Contains(targetRenderTexture.name))
                {
                    continue;
                }

                rearviewRenderer = vehicleRearviewRenderer;
                break;
            }
        }

    }

    private void AddCanvas()
    {
        goCanvas = container.InstantiatePrefab(canvasPrefab);
        goCanvas.transform.parent = rearviewCamera.transform;
        var canvas = goCanvas.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = rearviewCamera.GetComponent<Camera>();
        canvas.planeDistance = 0.2f;
        // Left mirrors turn the panel under the canvas 180 degrees around Y; right mirrors keep it
        // as authored.
        if (!isRightRearview)
        {
            goCanvas.transform.GetChild(0).localEulerAngles = new Vector3(0, 180, 0);
        }

        goCanvas.transform.GetChild(0).GetComponent<IG_RearviewPanelHandler>().isRightRearview = isRightRearview;
    }

    public void AddChild(Transform t)
    {
        // Snaps the transform onto this mirror's origin with no local offset or rotation.
        t.parent = transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
    }

    private void SetRenderTexture()
    {
        rearviewCamera.gameObject.GetComponent<Camera>().targetTexture = targetRenderTexture;
    }

    private void OnDestroy()
    {
        // Detach the texture from the camera before releasing it.
        rearviewCamera.gameObject.GetComponent<Camera>().targetTexture = null;

        if (targetRenderTexture != null)
        {
            targetRenderTexture.Release();
        }
        targetRenderTexture = null;
    }
}
