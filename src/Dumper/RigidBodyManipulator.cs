/*
 * Trigger volume that counts Carriable-tagged rigidbodies as rock cargo in the parent
 * RockContainer. Each body inside adds its mass once, provided the total stays below the maximum.
 * When the body leaves, its mass is subtracted and the body is passed to the container, which may
 * deactivate it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RigidBodyManipulator : MonoBehaviour
{
    RockContainer _rockContainer;
    List<Rigidbody> _rigidBodysLoaded = new List<Rigidbody>();
    private Transform _rocksParent;
    private bool _areRigidbodiesKinematics;

    private void Start()
    {
       _rockContainer  = gameObject.GetComponentInParent<RockContainer>();
    }

    private void OnTriggerStay(Collider col)
    {

        Rigidbody auxRB = col.attachedRigidbody;
       
        if (auxRB && auxRB.CompareTag("Carriable") && !_rigidBodysLoaded.Contains(auxRB) )
        {
			// A body that would bring the total exactly to the maximum is not loaded; it is tested
			// again on later stay calls while it remains inside.
			if((_rockContainer.GetCargo() + auxRB.mass) < _rockContainer.GetMaxCargo())
			{        
				_rigidBodysLoaded.Add(auxRB);
                _rockContainer.AddCargo(auxRB.mass);
                
             }
		}
    }

    private void OnTriggerExit(Collider col)
    {
        Rigidbody auxRB = col.attachedRigidbody;
        if (auxRB && auxRB.CompareTag("Carriable") && _rigidBodysLoaded.Contains(auxRB))
        {
            _rigidBodysLoaded.Remove(auxRB);
            _rockContainer.AddCargo(-(auxRB.mass));
  
             _rockContainer.RigidbodyOperations(auxRB);
        }
    }

    private void OnDestroy()
    {
        _rigidBodysLoaded.Clear();
        _rigidBodysLoaded = null;
    }

}
