/*
 * Rock container that decides whether it may unload where it stands, stores its cargo level and
 * ratio, and picks hold or throw from its pitch every frame. SetCargoRatio converts a percentage
 * and goes through SetCargo, which passes the old and new amounts to the unload-zone update.
 */
using UnityEngine;

public class RockContainer : CMaterialContainer
{
    public RigidBodyManipulator _rigidbodyManipulator;
    private float _maxRotationToHold = 340;
     
    private float _minRotationToHold = 180;

    protected override void OnVehicleReady()
    {
        base.OnVehicleReady();
        tCargo = CargoType.ROCK;
    }

    /// <summary>
    /// An empty container is always allowed. With cargo, some unload zone or the remote flag is
    /// needed, and any sand or unassigned zone in range rejects unloading unless the remote flag is
    /// set.
    /// </summary>
    public override bool IsInRightZone()
    {
        if (_cargo > 0)
        {
            if (_checker._unloadZoneContainers.Count == 0 && !_checker._isInRemoteZone)
            {
                return false;
            }

            foreach (UnloadZoneContainer zone in _checker._unloadZoneContainers)
            {
                if (zone._unloadZone == UnloadZone.None ||
                    zone._unloadZone == UnloadZone.SandDumper || zone._unloadZone == UnloadZone.SandLoadZone)
                {
                    if (!_checker._isInRemoteZone)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        
        return true;
    }

    public override void SetCargo(float newCargo)
    {
        GetMaxCargo();
        _prevCargo = _cargo;


        _cargo = newCargo;
        _cargo = _cargo < _minCargo ? _minCargo : _cargo;

        _prevRatio = _ratio;
        _ratio = _cargo / _userContainer.MaxCargo;


        UpdateUnloadZone(_prevCargo, _cargo);

    }
    
    public override void SetCargoRatio(float cargoRatio)
    {
        // Takes a percentage, so 50 sets half the maximum cargo.
        cargoRatio = Mathf.Clamp(cargoRatio, 0f, 100f);
  
        cargoRatio/=100.0f;
        
        SetCargo(cargoRatio*_userContainer.MaxCargo);
    }

    public void RigidbodyOperations(Rigidbody auxRB)
    {
        if (_checker._isInRemoteZone && !_checker._arePhysicsActivated)
        {
            auxRB.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        _containerState = TContainerState.HOLD;
        // Euler x spans 0 to 360, so only pitches strictly between 180 and 340 hold.
        if(transform.eulerAngles.x >= _maxRotationToHold || transform.eulerAngles.x <= _minRotationToHold)
        {
            _containerState = TContainerState.THROW;
        }
    }
}
