/*
 * Copies the sum of the sand and rock containers into a vehicle cargo total every frame and
 * forwards its load ratio to the vehicle's ICargo. It stays disabled until the vehicle service
 * reports the vehicle ready, because SetCargo needs that ICargo.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class UserCargoContainer : VehicleCargoContainer
{
    public float cargoMultiplier = 1;

    bool vehiceReady;
    protected ICargo cargo;

    IVehicleService vehicleService;

    [SerializeField] private SandContainer _sandContainer;
    [SerializeField] private RockContainer _rockContainer;

    [SerializeField] private CargoAnchorSwitcher cargoSwitcher;

    public bool isBackArm = false;

    [Inject]
    void Init(IVehicleService vehicleService)
    {

        this.vehicleService = vehicleService;
        enabled = false;
        vehicleService.SubscribeVehicleReady(OnVehicleReady);

        _sandContainer.isBackArm = isBackArm;

        // Capacity comes from the anchor switcher's payload when a switcher is assigned, otherwise
        // from vehicleMaxCargo.
        maxCargo = vehicleMaxCargo = cargoSwitcher == null ? vehicleMaxCargo : cargoSwitcher.Payload;
    }

    protected void OnVehicleReady()
    {
        cargo = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
        vehiceReady = true;
        enabled = true;
    }

    public override void SetCargo(float newCargo)
    {
        // Unchanged totals return before reaching the base call or the ICargo update.
        if (newCargo != _cargo)
        {
            base.SetCargo(newCargo);

            cargo.SetLoadPercentage(_ratio);
        }
    }

    public float LeftCargo()
    {
        // Room left is the capacity minus what both containers hold, read from them directly
        // rather than from the copied total.
        return MaxCargo - _sandContainer.GetCargo() - _rockContainer.GetCargo();
    }

    private void Update()
    {
        // Polling every frame keeps the total in step with both containers.
        SetCargo(_sandContainer.GetCargo() + _rockContainer.GetCargo());
    }

    void OnEnable()
    {
        if (vehiceReady && cargo != null)
            cargo.SetLoadPercentage(_ratio);
    }

    void OnDisable()
    {
        if (vehiceReady && cargo != null)
        {
            // Disabling empties both containers.
            _sandContainer.SetCargo(0);
            _rockContainer.SetCargo(0);
        }
    }
}
