/*
 * Registers the scene's sand and rock unload zones with the scenery cargo manager once the
 * deformable-meshes service reports it is ready, and unregisters them on destroy. Both steps
 * happen only outside instructor mode, and in that mode the manager is never fetched. Start only
 * hooks the ready event, so the manager exists only after that callback has run.
 */
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

/// <summary>
/// Clase encargada de la suscripción PI del dumper en escena y la obtención del CargoManager a partir del DataManager
/// (Service)
/// </summary>
public class PIDumperInitializer : MonoBehaviour
{
    [Inject]
    
    private ISimulatorModes simMode;
    
    [Inject]
    private IDeformableMeshesOperationsService deformableMeshesOperationService;
    
    private ISceneryCargoManager sceneryCargoManager;
    
    [SerializeField]
    private UnloadZoneContainer _sandUnloadZone;

    [SerializeField]
    private UnloadZoneContainer _rockUnloadZone;

    private bool IsPi() => simMode.IsInstructorMode();

    private void Start()
    {
        deformableMeshesOperationService.OnServiceReady += SubscribeDumper;
    }

    
    
    /// <summary>
    /// Called from the service's ready event, because the cargo manager is taken from the service
    /// here rather than in Start.
    /// </summary>
    private void SubscribeDumper(IService service)
    {
        if (!IsPi())
        {
            sceneryCargoManager = deformableMeshesOperationService.GetCargoManager();
            
            sceneryCargoManager.SubscribeToCargoOperations(_sandUnloadZone);
            sceneryCargoManager.SubscribeToCargoOperations(_rockUnloadZone);
           
        }
    }

    private void OnDestroy()
    {
        if (!IsPi())
        {
            sceneryCargoManager.UnsubscribeToCargoOperations(_sandUnloadZone);
            sceneryCargoManager.UnsubscribeToCargoOperations(_rockUnloadZone);
        }
    }
}
