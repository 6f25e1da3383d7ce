using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using VehicleDynamics;

/// <summary>
/// Stateful GO service.
/// Service to save the stateful GO on start and restore their state when the vehicle is respawned.
/// </summary>
public class StatefulGOsService : IStatefulGOsService {

    public string ServiceName {get; private set;}
    public bool IsServiceReady {get; private set;}

    //ISceneService Interface ------------
    public event ServiceReady OnServiceReady;
    public event ServiceInitializationFailed OnServiceFailed;

    private IVehicleService _vehicleService = null;
    private List<StatefulGODescriptor> _stateFullGOs;

    [Inject]
    private void ResolveDependencies(IVehicleService vehicleService) {
        _vehicleService = vehicleService;
        _vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady() {
        _vehicleService.OnStartSpawn+=HandleOnStartSpawn;
    }

    /// <summary>
    /// Handles the vehicle on start spawn to respawn all stateful GO.
    /// </summary>
    private void HandleOnStartSpawn() {
        // Null before InitializeInScene and after FinalizeInScene; spawns then restore nothing.
        if (_stateFullGOs == null)
            return;
        foreach(StatefulGODescriptor goDescription in _stateFullGOs) {
            goDescription.Respawn();
        }
    }

    /// <summary>
    /// Scene start initialize save all stateful GO. Non kinematic rigidbody and one level joint
    /// </summary>
    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) {
        // FindObjectsOfType skips inactive objects, so descriptors that are inactive now are never
        // respawned.
        StatefulGODescriptor[] goInScene = UnityEngine.Object.FindObjectsOfType<StatefulGODescriptor>();
       _stateFullGOs = new List<StatefulGODescriptor>(goInScene.Length);

        for (int i = 0; i < goInScene.Length; i++) {
            _stateFullGOs.Add(goInScene[i]);
        }

        // Ready is raised synchronously. OnServiceFailed is never raised by this class.
        IsServiceReady = true;
        if (OnServiceReady != null) {
            OnServiceReady(this);
        }
    }

    public void FinalizeInScene() {
        if (_stateFullGOs != null) {
            _stateFullGOs.Clear();
        }
        _stateFullGOs = null;
    }

    /// <summary>
    /// Raises the exercise end in scene event.
    /// </summary>
    public void OnExerciseEndInScene() {
       // Only the spawn handler is removed; the vehicle-ready subscription stays.
       if (_vehicleService != null) {
           _vehicleService.OnStartSpawn-=HandleOnStartSpawn;
        }
    }
}
