using VehicleDynamics;
using TellaDor.Audio;
using System;
using UnityEngine;
using Zenject;

/// <summary>
///  The generic material container tracks the state of this cargo
/// </summary>
public class CMaterialContainer : CCargoContainer
{
    [NonSerialized]
    public TContainerState _containerState;
    protected IVehicleService vehicleService;
    [SerializeField]
    protected UnloadZoneChecker _checker;
    protected UserCargoContainer _userContainer;
    [NonSerialized]
    public CargoType tCargo;
    [SerializeField] protected Vector3 angleSign = Vector3.up; // the world's vertical (up or down) that, crossed with the container's up along its own right (the axis it tilts about), signs its inclination
    protected Vector3 prevOptimumShovelDirection;

    [Inject]
    void Init(VehicleDynamics.IVehicleService vehicleService)
    {
        this.vehicleService = vehicleService;
        this.enabled = false;
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    public virtual bool IsInRightZone()
    {
        return false;
    }

    public bool IsUnloading()
    {
        var result = _cargo < _prevCargo;
        _prevCargo = _cargo;
        return result;
    }

    public delegate void CargoVariation(float previousCargo, float newCargo, CargoType tcargo);

    public event CargoVariation OnCargoVariation = delegate { };
    public event CargoVariation OnRatioVariation = delegate { };

    protected virtual void OnVehicleReady()
    {
        _userContainer = gameObject.GetComponentsInParent<UserCargoContainer>(true)[0];
        enabled = true; 
        vehicleService.OnCompletedSpawn += OnRespawn;
    }

    protected void UpdateUnloadZone(float a, float b)
    {
        if (ObjectUtil.IsNotNull(_checker._unloadZoneContainers))
        {
            foreach (var item in _checker._unloadZoneContainers)
            {
                item.AddCargo((a - b) * _userContainer.cargoMultiplier, tCargo);
            }
        }

        if (_checker._isInRemoteZone && ObjectUtil.IsNotNull(_checker.remoteUnloadZone))
        {
            _checker.remoteUnloadZone.AddRemoteCargo(a - b, tCargo);
        }
    }

    public float GetMaxCargo()
    {
        maxCargo = _userContainer.LeftCargo() + GetCargo();
        return MaxCargo;
    }
    private void OnRespawn()
    {
        if(_userContainer != null)
        {
            SetCargo(0);
        }
    }

    public override void SetCargo(float newCargo)
    {
        GetMaxCargo();

        base.SetCargo(newCargo);

        _ratio = _cargo / _userContainer.MaxCargo;


        if (_prevCargo != _cargo)
        {
            OnCargoVariation(_prevCargo, _cargo, tCargo);
            OnRatioVariation(_prevRatio, _ratio, tCargo);
        }
        UpdateUnloadZone(_prevCargo, _cargo);
    }
    
    public virtual void SetCargoRatio(float cargoRatio) 
    {
        
    }

    protected virtual void OnDestroy()
    {
      vehicleService.OnCompletedSpawn -= OnRespawn; 
    }

}
