using TellaDor.Audio;
using VehicleDynamics;
using UnityEngine;
using Zenject;

public class LoadweightSystemHandler : MonoBehaviour
{
    private IVehicleService vehicleService;
    private VehicleCargoContainer sandContainer;
    private LoadweightSystemDescriptor descriptor;
    private IIgnitionController ignitionController;

    private bool initialized = false;
    
    [Inject]
    private void Initialize(IVehicleService vehicleService)
    {
        this.vehicleService = vehicleService;
        this.vehicleService.SubscribeVehicleReady(OnVehicleServiceReady);
    }

    private void OnVehicleServiceReady()
    {
        sandContainer = GetComponent<VehicleCargoContainer>();
        descriptor = vehicleService.MainVehicle.GetComponentInVehicle<LoadweightSystemDescriptor>();
        ignitionController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        initialized = true;
        enabled = true;
    }

    void Update()
    {
        if (!initialized) return;
        
        if (sandContainer.GetCargoRatio <= 0.2f || ignitionController.KeyStatus == IgnitionState.Off)
        {
            descriptor.GreenLight.SetActive(false);
            descriptor.YellowLight.SetActive(false);
            descriptor.RedLight.SetActive(false);
            return;
        }

        if (sandContainer.GetCargoRatio <= 0.7f)
        {
            descriptor.GreenLight.SetActive(true);
            descriptor.YellowLight.SetActive(false);
            descriptor.RedLight.SetActive(false);
            return;
        }
        
        if (sandContainer.GetCargoRatio < 1)
        {
            descriptor.GreenLight.SetActive(false);
            descriptor.YellowLight.SetActive(true);
            descriptor.RedLight.SetActive(false);
            return;
        }
        
        descriptor.GreenLight.SetActive(false);
        descriptor.YellowLight.SetActive(false);
        descriptor.RedLight.SetActive(true);
    }
}
