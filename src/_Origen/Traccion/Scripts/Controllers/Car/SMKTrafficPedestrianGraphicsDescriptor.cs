/*
 * Picks a random pedestrian prefab, asks the injected creation service to create it, then places
 * the result at this object's origin and passes it to the caller's callback. The callback is
 * stored in a field and read only when the service reports back, so a newer request replaces the
 * callback for any request still pending.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class SMKTrafficPedestrianGraphicsDescriptor : SMKBehaviour
{
    [SerializeField]
    private List<GameObject> _pedestrianMeshes;

    [Inject] private IGameObjectCreationService _gameObjectCreationService;
    private Action<GameObject> onPedestrianSpawn;

    public GameObject SelectRandomMesh()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1. A
        // null list short-circuits to null, and an assigned list needs at least one entry.
        return _pedestrianMeshes?[UnityEngine.Random.Range(0, _pedestrianMeshes.Count)];
    }

    public void CreateRandomPedestrian(Action<GameObject> onPedestrianSpawn)
    {
        var pedestrianToCreate = SelectRandomMesh();
        this.onPedestrianSpawn = onPedestrianSpawn;

        if (pedestrianToCreate != null)
        {
            _gameObjectCreationService.NetCreate(pedestrianToCreate, OnPedestrianLoaded);
        }
    }

    public override void SMKOnDisable()
    {

    }

    /// <summary>
    /// If the service delivers null, nothing is parented and the callback is not called. Otherwise
    /// the pedestrian becomes a child of this object with zero local position and identity
    /// rotation, so it follows this object.
    /// </summary>
    private void OnPedestrianLoaded(GameObject pedestrian)
    {
        if (pedestrian != null)
        {
            pedestrian.transform.parent = this.gameObject.transform;
            pedestrian.transform.localPosition = Vector3.zero;
            pedestrian.transform.localRotation = Quaternion.identity;

            onPedestrianSpawn(pedestrian);
        }
    }
}
