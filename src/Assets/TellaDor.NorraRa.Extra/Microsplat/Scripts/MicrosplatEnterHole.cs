/*
 * Disables the listed terrain colliders while at least one collider on the P_UserVehicle layer is
 * inside this trigger, and turns them back on when the last one leaves. The set of colliders
 * inside keeps a vehicle with several colliders from re-enabling the terrain early.
 */
using System.Collections.Generic;
using UnityEngine;

public class MicrosplatEnterHole : MonoBehaviour
{
    public List<TerrainCollider> tColliders;

    HashSet<Collider> vehicleCollidersInside;
	int vehicleLayer;

	void Start () 
	{
		// Also makes the traffic and ground-terrain layers ignore each other for the whole physics
		// scene.
		Physics.IgnoreLayerCollision (LayerMask.NameToLayer ("P_Traffic"), LayerMask.NameToLayer ("P_GroundTerrain"));	
		vehicleCollidersInside = new HashSet<Collider>();
		vehicleLayer = LayerMask.NameToLayer ("P_UserVehicle");
	}

	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.layer == vehicleLayer)
		{
			SetColliders(false);
            vehicleCollidersInside.Add(c);
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (c.gameObject.layer == vehicleLayer && vehicleCollidersInside.Remove (c) && vehicleCollidersInside.Count == 0)
		{
			SetColliders(true);
		}
	}

	void SetColliders(bool set)
	{
		for (int i = 0; i < tColliders.Count; ++i) 
		{
			tColliders[i].enabled = set;
		}
	}

    private void OnDestroy()
    {
        vehicleCollidersInside.Clear();
        vehicleCollidersInside = null;
    }
}
