using System.Collections;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using TellaDor.Audio;

/// <summary>
/// Trigger a dumper truck call when trigger position is entered.
/// The truck will stop and let Player enter its zone and subsequently press the horn action key to release it.
/// </summary>
public class CargoDumperSpawnerManager : MonoBehaviour
{
    IDeformableMeshesOperationsService deformableMeshesOperationsService;
    ISceneryCargoManager sceneryCargoManager;
    private const int actionClaxon = 33;
    [Inject]
    IInputService inputService;

    DumperCallZoneDescriptor[] dumperCallZones;
    bool hornPressed;
    
    int zoneID;
    TSTrafficAI dumper;
    Rigidbody dumperRB;
    
    bool dumperIsLeaving = false;

    public bool DumperIsLeaving
    {
        get { return dumperIsLeaving; }
    }
    
    DumperCallZoneDescriptor _currentZone;
    RigidBodyObservable _securityZone;
    VehicleDynamics.IVehicleService _vehicleService;

    /*
     * Methods for triggering the dumper
     */
    public void Initialize(IDeformableMeshesOperationsService _deformableMeshesOperationsService,
        VehicleDynamics.IVehicleService _vehicleService)
    {
        //Take inputs
        if (!inputService.IsServiceReady)
        {
            inputService.OnServiceReady += (service) =>
            {
                hornPressed = inputService.GetButton(actionClaxon);
            };
        }
        else
        {
            hornPressed = inputService.GetButton(actionClaxon);
        }

        this._vehicleService = _vehicleService;
        this._vehicleService.OnStartSpawn += OnRespawn;
        deformableMeshesOperationsService = _deformableMeshesOperationsService;
        deformableMeshesOperationsService.IsVehiclePoolReady += SubscribeCallZoneTriggers;
        sceneryCargoManager = deformableMeshesOperationsService.GetCargoManager();
    }

    private void SubscribeCallZoneTriggers()
    {
        dumperCallZones = (FindObjectsOfType(typeof(DumperCallZoneDescriptor))) as DumperCallZoneDescriptor[];

        foreach (DumperCallZoneDescriptor d in dumperCallZones)
        {
            var callZone = d.gameObject.GetComponent<RigidBodyObservable>();
            callZone.OnTriggerEnterObserver += StartDumperFlow;
            callZone.OnTriggerExitObserver += StopDumperFlow;
            if (d.GetComponent<Collider>().bounds.Contains(_vehicleService.MainVehicle.Model3D.transform
                .position))
            {
                StartDumperFlow(d);
            }
        }
    }

    void SimulationStartFlow(Collider col, GameObject self)
    {
        if (col.tag == "Player")
        {
            StartDumperFlow(col, self);
            foreach (DumperCallZoneDescriptor d in dumperCallZones)
            {
                d.gameObject.GetComponent<RigidBodyObservable>().OnTriggerStayObserver -= SimulationStartFlow;
            }
        }
    }
    
    void StartDumperFlow(Collider col, GameObject self)
    {
        if (col.tag == "Player")
        {
            DumperCallZoneDescriptor zone = self.GetComponent<DumperCallZoneDescriptor>();
            
            _securityZone = zone.securityTrigger;
            _securityZone.OnTriggerEnterObserver += SecurityStopDumperFlow;
            _securityZone.OnTriggerExitObserver += SecurityStartDumperFlow;
            
            //Change zone
            if (zone != _currentZone && dumper != null)
            {
                deformableMeshesOperationsService.DisableDumper(dumper);
            }
            
            _currentZone = zone;
            zoneID = zone.LaneID;
            

            inputService.SubscribeButtonPressed(ReleaseDumper, actionClaxon);
            inputService.SubscribeButtonReleased(ReleaseDumper, actionClaxon);

            if (!isCheckDumperRunning)
            {
                StartCoroutine("CheckDumper");
                isCheckDumperRunning = true;
            }
        }
    }
    
    void StartDumperFlow(DumperCallZoneDescriptor zone)
    {
        
         _securityZone = zone.securityTrigger;
         _securityZone.OnTriggerEnterObserver += SecurityStopDumperFlow;
         _securityZone.OnTriggerExitObserver += SecurityStartDumperFlow;
            
         //Change zone
         if (zone != _currentZone && dumper != null)
         {
             deformableMeshesOperationsService.DisableDumper(dumper);
         }
            
         _currentZone = zone;
         zoneID = zone.LaneID;
         inputService.SubscribeButtonPressed(ReleaseDumper, actionClaxon);
         inputService.SubscribeButtonReleased(ReleaseDumper, actionClaxon);

            if (!isCheckDumperRunning)
            {
                StartCoroutine("CheckDumper");
                isCheckDumperRunning = true;
            }
    }
    
    void SecurityStartDumperFlow(Collider col, GameObject self)
    {
        if (col.tag == "Player")
        {
            inputService.SubscribeButtonPressed(ReleaseDumper, actionClaxon);
            inputService.SubscribeButtonReleased(ReleaseDumper, actionClaxon);

            if (!isCheckDumperRunning)
            {
                StartCoroutine("CheckDumper");
                isCheckDumperRunning = true;
            }
        }
    }
    
    void SecurityStopDumperFlow(Collider col, GameObject self)
    {
        if (col.tag == "Player")
        {
            inputService.UnsubscribeButtonPressed(ReleaseDumper, actionClaxon);
            inputService.UnsubscribeButtonReleased(ReleaseDumper, actionClaxon);
            
            StopCoroutine("CheckDumper");
            isCheckDumperRunning = false;
        }
    }

    void StopDumperFlow(Collider col, GameObject self)
    {
        if (col.tag == "Player")
        {
            _securityZone.OnTriggerEnterObserver -= SecurityStopDumperFlow;
            _securityZone.OnTriggerExitObserver -= SecurityStartDumperFlow;
            _securityZone = null;
            
            inputService.UnsubscribeButtonPressed(ReleaseDumper, actionClaxon);
            inputService.UnsubscribeButtonReleased(ReleaseDumper, actionClaxon);
            
            //Garbaje clear
            StopCoroutine("CheckDumper");
            isCheckDumperRunning = false;
        }
    }
    
    /*
     * Methods for dumper object management
     */
    
    bool isCheckDumperRunning = false;
    IEnumerator CheckDumper()
    {
        //Check while Dumper still is AI or after colliding
        while (dumper != null && dumper.isActiveAndEnabled)
        {
            yield return new WaitForSeconds(0.3f);
        }
 
        dumper = null;
        dumperIsLeaving = false;
        isCheckDumperRunning = false;
        SpawnDumper();
    }

    IEnumerator KinematicDumper()
    {
        yield return new WaitForSeconds(2);
        dumperRB = dumper.GetComponent<Rigidbody>();
        dumperRB.isKinematic = true;
        dumperRB.interpolation = RigidbodyInterpolation.None;
    }
    
    private void SpawnDumper()
    {
        dumper = deformableMeshesOperationsService.SpawnCargoDumper(zoneID);
        var unloadContainer = dumper.GetComponentInChildren<UnloadZoneContainer>();
        
        if (_currentZone.dumperType == DumperType.Rock)
        {
            unloadContainer._unloadZone = UnloadZone.RockDumper;
        }
        
        if (_currentZone.dumperType == DumperType.Sand)
        {
            unloadContainer._unloadZone = UnloadZone.SandDumper;
        }

        sceneryCargoManager.SubscribeToCargoOperations(unloadContainer);

        dumper.Pause();
        dumperRB = dumper.GetComponent<Rigidbody>();
        StartCoroutine("KinematicDumper");
        
        if (!isCheckDumperRunning)
        {
            StartCoroutine("CheckDumper");
            isCheckDumperRunning = true;
        }
    }
    
    void ReleaseDumper(InputEventData inputEventData)
    {
        if (inputService.GetButton(inputEventData.GetActionId()) && !hornPressed && dumper != null && dumper.CarSpeed <= 1)
        {
            StopCoroutine("KinematicDumper");
            dumperRB.interpolation = RigidbodyInterpolation.Interpolate;
            dumperRB.isKinematic = false;
            
            hornPressed = true;
            dumper.Resume();

            
            dumperIsLeaving = true;
            StartCoroutine("UnsubscribeDumper");
        }

        if (!inputService.GetButton(inputEventData.GetActionId()))
        {
            hornPressed = false;
        }
    }

    IEnumerator UnsubscribeDumper()
    {
        yield return new WaitForSeconds(1);
        var unloadContainer = dumper.GetComponentInChildren<UnloadZoneContainer>();
        sceneryCargoManager.UnsubscribeToCargoOperations(unloadContainer);
    }

    void OnRespawn()
    {
        if (_securityZone != null)
        {
            _securityZone.OnTriggerEnterObserver -= SecurityStopDumperFlow;
            _securityZone.OnTriggerExitObserver -= SecurityStartDumperFlow;
        }

        _securityZone = null;
            
        inputService.UnsubscribeButtonPressed(ReleaseDumper, actionClaxon);
        inputService.UnsubscribeButtonReleased(ReleaseDumper, actionClaxon);
        
        //Garbaje clear
        StopCoroutine("CheckDumper");
        isCheckDumperRunning = false;
    }

    public void Dispose()
    {
        StopAllCoroutines();
        foreach (DumperCallZoneDescriptor d in dumperCallZones)
        {
            var callZone = d.gameObject.GetComponent<RigidBodyObservable>();
            callZone.OnTriggerEnterObserver -= StartDumperFlow;
            callZone.OnTriggerExitObserver -= StopDumperFlow;
            if (_securityZone != null)
            {
                _securityZone.OnTriggerEnterObserver -= SecurityStopDumperFlow;
                _securityZone.OnTriggerExitObserver -= SecurityStartDumperFlow;
            }
    
            _vehicleService.OnStartSpawn -= OnRespawn;
            deformableMeshesOperationsService.IsVehiclePoolReady -= SubscribeCallZoneTriggers;
        }
    }
}
