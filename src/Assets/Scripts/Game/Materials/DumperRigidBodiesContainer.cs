using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This cleans the bodies releases
/// </summary>
public class DumperRigidBodiesContainer : MonoBehaviour
{
    List<Rigidbody> _RigidBodiesInDumper = new List<Rigidbody>();

    /// <summary>
    /// Collect rigi bodies into zone to clean
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter(Collider col)
    {
        
        var rb = col.attachedRigidbody;
        if (rb && rb.CompareTag("Carriable") && !_RigidBodiesInDumper.Contains(rb))
        {
            _RigidBodiesInDumper.Add(rb);
        }
    }

    /// <summary>
    /// Collect the bodies that left the spot into the zone
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerExit(Collider col)
    {
        var rb = col.attachedRigidbody;
        if (rb && rb.CompareTag("Carriable") && _RigidBodiesInDumper.Contains(rb))
        {
            _RigidBodiesInDumper.Remove(rb);
        }
    }

    private void OnDisable()
    {
        foreach (var r in _RigidBodiesInDumper)
        {
            r.gameObject.SetActive(false);
        }
        _RigidBodiesInDumper.Clear();
    }

    private void OnDestroy()
    {
        _RigidBodiesInDumper.Clear();
        _RigidBodiesInDumper = null;
    }
}
