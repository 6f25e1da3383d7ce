/*
 * Shows one optional object that matches the vehicle's cargo fill level. Once the vehicle is ready
 * it finds the parent Vehicle's ICargo, subscribes to load changes and refreshes right away; Apply
 * just hides all objects.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class CargoDescriptor : OptionalGameObjectsDescriptor
{
    private ICargo cargo;

    public override void Apply()
    {
        DeactiveAll();
    }
    
    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        var vehicle = GetComponentInParent<Vehicle>();

        // With no parent Vehicle the component disables itself and never subscribes.
        if (ObjectUtil.IsNull(vehicle))
        {
            enabled = false;
            return;
        }

        cargo = vehicle.GetInteriorComponent<ICargo>();
        cargo.OnLoadChanged += OnLoadChanged;

        UpdateGraphicalFeedback();
    }

    private void OnLoadChanged()
    {
        UpdateGraphicalFeedback();
    }

    private void UpdateGraphicalFeedback()
    {
        float volume = cargo.FillLevel();

        // Example: five objects and fill 0.3 give (5-1)*0.3 = 1.2, rounded up to index 2.
        int indexOn = Mathf.CeilToInt((optionalGameObjects.Count - 1) * volume);

        ActiveOnly(indexOn);
    }

    private void OnDestroy()
    {
        // cargo is still null if the vehicle was never ready, so there is nothing to unsubscribe.
        if (cargo != null)
        {
            cargo.OnLoadChanged -= OnLoadChanged;
        }
    }
}
