/*
 * Animates a vehicle's sand model to show how full a sibling VehicleCargoContainer is. Once the
 * vehicle is ready, it finds the SandCargoDescriptor whose container type matches and sets up a
 * tween on the animator's "Cargo" parameter. It then drives that tween each frame from the fill
 * ratio, reversed if invertAnimation is set. OnEnable and OnDisable turn the animator and the sand
 * mesh on and off after setup.
 */
using UnityEngine;
using Zenject;
using System.Linq;
using VehicleDynamics;
using TellaDor.Services;

public class VisualCargoRepresentation : MonoBehaviour
{
    public bool invertAnimation;
    public SandCargoDescriptor.VisualContainerType Container;

    private IVehicleService vehicleService;
    private Animator cargoAnimator;
    private VehicleCargoContainer sandContainer;
    private Renderer animationMesh;
    private bool initialized = false;

    [SerializeField] private AnimationTween animationTween;

    [Inject]
    private void Initialize(IVehicleService vehicleService,IDeformableMeshesOperationsService deformableMeshesOperationsService)
    {
        this.vehicleService = vehicleService;
        this.vehicleService.SubscribeVehicleReady(OnVehicleServiceReady);
    }

    private void OnVehicleServiceReady()
    {
        sandContainer = GetComponent<VehicleCargoContainer>();

        // LINQ First throws InvalidOperationException if no descriptor has the selected container
        // type.
        SandCargoDescriptor sandCargoDescriptor = vehicleService.MainVehicle.GetComponentsInVehicle<SandCargoDescriptor>().First(item => item.ContainerType == Container);

        cargoAnimator = sandCargoDescriptor.SandAnimator;
        animationMesh = cargoAnimator.GetComponentInChildren<Renderer>();
        animationTween.Setup(cargoAnimator, "Cargo");
        cargoAnimator.enabled = true;
        initialized = true;
        // initialized is already true here, so if the component was disabled, re-enabling it runs
        // OnEnable and shows the mesh.
        this.enabled = true;
    }

    private void Update()
    {
        if(!initialized)
            return;

        float cargoRatio = sandContainer.GetCargoRatio;
        // For example, a ratio of 0.3 plays at 0.7 when the animation is reversed.
        float animationFactor = invertAnimation ? 1f - cargoRatio : cargoRatio;
        animationTween.PlayAnimationTween(animationFactor);
    }

    private void OnEnable()
    {
        if (!initialized)
            return;

        cargoAnimator.enabled = true;
        animationMesh.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        if (!initialized)
            return;

        cargoAnimator.enabled = false;
        animationMesh.gameObject.SetActive(false);
    }
}
