using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(Collider))]
public class UnloadZoneChecker : MonoBehaviour
{
    [System.NonSerialized]
    public List<UnloadZoneContainer> _unloadZoneContainers = new List<UnloadZoneContainer>(); // Contenedor de zonas de descarga donde se encuentra la vagoneta tocando

    private IDeformableMeshesOperationsService _deformableMeshesOperations;
    [Inject] VehicleDynamics.IVehicleService vehicleService;

    [System.NonSerialized]
    public RemoteUnloadZone remoteUnloadZone; // Ref. a la zona de descarga remota

    [System.NonSerialized]
    public bool _isInRemoteZone; // Marca si esta tocando cualquier zona remota de descarga
    [System.NonSerialized]
    public bool _arePhysicsActivated; // Dice si las fisicas han sido activadas por la zona de descarga remota

    private bool _isRespawn; // Para arreglar el bug que ocurría cuando se hacía respawn con la arena en la vagoneta tras el cambio de sistema de comprobación de que ya se estaba cargando
    private int _zoneCount = 0; // Para reparar lo anterior

    private UnloadZoneContainer uZC;

    [Inject]
    void Init(IDeformableMeshesOperationsService _deformableMeshesOperations)
    {
        this._deformableMeshesOperations = _deformableMeshesOperations;
        // Stays disabled until the deformable meshes service is ready and the remote zone is
        // fetched.
        enabled = false;
        _deformableMeshesOperations.OnServiceReady += OnServiceReady;

        vehicleService.OnCompletedSpawn += OnRespawn;
    }

    /// <summary>
    /// Init del servicio
    /// </summary>
    void OnServiceReady(IService service)
    {
        remoteUnloadZone = _deformableMeshesOperations.GetRemoteUnloadZone();
        enabled = true;
    }

    /// <summary>
    /// Funcion para cambiar el estado de las fisicas
    /// </summary>
    /// <param name="status"></param>
    void PhysicsChange(bool status)
    {
        _arePhysicsActivated = status;
    }

    /// <summary>
    /// Al meternos en una zona de descarga la añadimos
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter(Collider col)
    {
        uZC = col.GetComponent<UnloadZoneContainer>();
        if (ObjectUtil.IsNotNull(uZC))
        {
            // The list allows duplicates, and each exit removes only one entry.
            _unloadZoneContainers.Add(uZC);
        }
    }

    /// <summary>
    /// Estar en una zona de descarga sirve para si algún problema y nos queemos dentro, arreglarlo
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerStay(Collider col)
    {
        // After a respawn the list is cleared while still inside zones, where no new Enter fires.
        // Stay rebuilds the list until a callback sees the count unchanged from the previous one,
        // or touches a collider that is not a zone.
        if (_isRespawn)
        {
            uZC = col.GetComponent<UnloadZoneContainer>();
            if (ObjectUtil.IsNotNull(uZC))
            {
                if (!_unloadZoneContainers.Contains(uZC))
                    _unloadZoneContainers.Add(uZC);
                if (_unloadZoneContainers.Count == _zoneCount) _isRespawn = false;
                _zoneCount = _unloadZoneContainers.Count;
            }
            else _isRespawn = false;
        }
    }

    /// <summary>
    /// Al salir de una zona de descarga la quitamos de la lista
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerExit(Collider col)
    {
        uZC = col.GetComponent<UnloadZoneContainer>();
        if (ObjectUtil.IsNotNull(uZC))
        {
            _unloadZoneContainers.Remove(uZC);
        }
    }

    /// <summary>
    /// No hay update, todo se hace por eventos
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// Al hacer respawn limpiamos las zonas y activamos la instrucción que nos sirve para arreglar el problema de la arena.
    /// </summary>
    private void OnRespawn()
    {
        _unloadZoneContainers.Clear();
        _isRespawn = true;
    }

    private void OnDestroy()
    {
        _unloadZoneContainers.Clear();
    }

    private void OnDisable()
    {
        // Disabling clears the list like a respawn and re-arms the rebuild in OnTriggerStay.
        OnRespawn();
    }
}
