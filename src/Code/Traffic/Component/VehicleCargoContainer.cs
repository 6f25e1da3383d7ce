/*
 * Tracks a vehicle's cargo, forwards the load ratio to the vehicle's ICargo, and raises events
 * with the old and new cargo and ratio on each change. It is disabled from injection until the
 * vehicle service reports ready. After that it also empties itself on respawn and when disabled.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class VehicleCargoContainer : CCargoContainer
{
    bool vehiceReady;
    protected ICargo cargo;

    IVehicleService vehicleService;

    public delegate void CargoVariation(float previousCargo, float newCargo);
    /// <summary>
    /// Both events start with empty handlers so they can be raised without a null check.
    /// </summary>
    public event CargoVariation OnCargoVariation = delegate (float a, float b) { };
    public event CargoVariation OnRatioVariation = delegate (float a, float b) { };

    public float vehicleMaxCargo = 10000;

    private void Awake()
    {
        MaxCargo = vehicleMaxCargo;
    }

    [Inject]
    void Init(IVehicleService vehicleService)
    {

        this.vehicleService = vehicleService;
        enabled = false;
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    protected void OnVehicleReady()
    {
        cargo = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
        vehiceReady = true;
        enabled = true;

        vehicleService.OnCompletedSpawn += OnRespawn;
    }

    public override void SetCargo(float newCargo)
    {
        // Equal values return early, so neither event fires for a set that changes nothing.
        if (newCargo != _cargo)
        {
            base.SetCargo(newCargo);

            cargo.SetLoadPercentage(_ratio);
            OnCargoVariation(_prevCargo, _cargo);
            OnRatioVariation(_prevRatio, _ratio);
        }
    }

    private void ModifyCargo(float newCargo)
    {
        base.SetCargo(newCargo);
        _ratio = _cargo / MaxCargo;

        if (_prevCargo != _cargo)
        {
            OnCargoVariation(_prevCargo, _cargo);
            OnRatioVariation(_prevRatio, _ratio);
        }
    }

    public float LeftCargo()
    {
        return MaxCargo - _cargo;
    }

    /// <summary>
    /// Compares the cargo with _prevCargo and then overwrites it, so each call consumes the change.
    /// Example: previous 800 and current 600 return true, and an immediate second call returns
    /// false.
    /// </summary>
    public bool IsUnloading()
    {
        bool unloading = _cargo < _prevCargo;
        _prevCargo = _cargo;

        return unloading;
    }

    void OnEnable()
    {
        if (vehiceReady && cargo != null)
            cargo.SetLoadPercentage(_ratio);
    }

    void OnRespawn()
    {
        SetCargo(0);
    }

    /// <summary>
    /// Empties only once the vehicle is ready, because SetCargo forwards to ICargo.
    /// </summary>
    void OnDisable()
    {
        if (vehiceReady && cargo != null)
        {
            SetCargo(0);
        }
    }

    private void OnDestroy()
    {
        vehicleService.OnCompletedSpawn -= OnRespawn;
    }
}
