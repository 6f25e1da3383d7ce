/*
 * Drives door Animator bools from the vehicle's door collection. Injection caches the IsOpen hash
 * and waits for the vehicle to be ready. Then it finds the parent Vehicle, subscribes to completed
 * spawns and takes the IDoorCollection interior component, whose toggle events set the matching
 * animator. After each completed spawn, any open door is closed through the collection. Validation
 * requires a non-empty descriptor list before the base null-field check runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

/// <summary>
/// Container to store needed information about the Doors gameObjects
/// Used to control doors animations 
/// </summary>
public class DoorsHandler : BaseVehicleDescriptor
{
    /// <summary>
    /// One animated door; its position in doorsDescritors is the door index from the toggle event.
    /// </summary>
    [Serializable]
    public class DoorDescriptor
    {
        public Animator animator;

        public void SetOpen(int hash, bool isOpen)
        {
            animator.SetBool(hash, isOpen);
        }
    }

    public List<DoorDescriptor> doorsDescritors;
    
    private IDoorCollection doors;

    /// <summary>
    /// Hash of the IsOpen parameter, computed once so SetBool needs no string lookup.
    /// </summary>
    private int isOpenHash;

    private IVehicleService _vehicleService;
    
    [Inject]
    private void Init(IVehicleService vehicleService)
    {
        isOpenHash = Animator.StringToHash("IsOpen");
        _vehicleService = vehicleService;
        _vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        var vehicle = GetComponentInParent<Vehicle>();

        // No parent Vehicle: the component disables itself and subscribes to nothing.
        if (ObjectUtil.IsNull(vehicle))
        {
            enabled = false;
            return;
        }
        
        _vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
        
        doors = vehicle.GetInteriorComponent<IDoorCollection>();
        doors.OnDoorToggled += OnToggled;
    }

    private void OnToggled(int index, Door door)
    {
        // Doors without a matching descriptor are ignored, so the list may be shorter than the
        // collection.
        if (index >= doorsDescritors.Count)
        {
            return;
        }

        doorsDescritors[index].SetOpen(isOpenHash, door.IsOpen);
    }

    private void OnDestroy()
    {
        // Both subscriptions exist only once doors is set, so the null check guards both removals.
        if (doors != null)
        {
            doors.OnDoorToggled -= OnToggled;
            _vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;
        }
    }

    public override bool ValidateDescriptor()
    {
        // Checked first, so an empty list fails before the base null-field check.
        if (doorsDescritors == null || doorsDescritors.Count == 0)
        {
            ValidateMsg = "Doors Descriptor empty or null";
            return false;
        }

        return base.ValidateDescriptor();
    }
    
    private void OnCompletedVehicleSpawned()
    {
        if (ObjectUtil.IsNull(doors))
            return;
            
        // CloseAll runs only when a main or secondary door is open.
        if (doors.IsMainDoorOpen() || doors.IsSecondaryDoorsOpen())
        {
            doors.CloseAll();
        }                                                           
    }
}
