/*
 * Builds world-space bounds from the colliders under a given object. Some methods add a
 * BoxCollider of that size, while MakeBounds and ResetBound only update the stored bounds.
 */
using UnityEngine;

public class EncapsulateColliderUtility : MonoBehaviour
{
    private Bounds _bounds;

    public EncapsulateColliderUtility()
    {
        _bounds = new Bounds(Vector3.one, Vector3.one);
    }

    void Start()
    {
    }

    public void MakeBoundsCollider(GameObject go)
    {
        Collider[] colliders = go.GetComponentsInChildren<Collider>();
        
        // The bounds start at the object's position with zero size, so they always include the
        // pivot. The collider list is read before the box is added, so the new box is not counted.
        _bounds.center = go.transform.position;
        _bounds.size = Vector3.zero;

        foreach (Collider coll in colliders)
        {
            _bounds.Encapsulate(coll.bounds);
        }

        BoxCollider mashCollider = go.AddComponent<BoxCollider>();
        // The centre is converted to local space, but the size stays as the world-axis-aligned
        // size.
        mashCollider.center = go.transform.InverseTransformPoint(_bounds.center);
        mashCollider.size = _bounds.size;
        Debug.Log(_bounds.center + " " + _bounds.size);
    }

    public void AddChildBoundsCollider(GameObject go, bool isTrigger)
    {
        Collider[] colliders = go.GetComponentsInChildren<Collider>();

        var localBounds = new Bounds(Vector3.zero, Vector3.zero);
        localBounds.center = go.transform.position;
        localBounds.size = Vector3.zero;

        foreach (Collider coll in colliders)
        {
            if(coll.isTrigger == false)
                localBounds.Encapsulate(coll.bounds);
        }

        // This version skips trigger colliders and adds the box to this component's object instead
        // of the object passed in.
        BoxCollider boundCollider = this.gameObject.AddComponent<BoxCollider>(); 
        boundCollider.center = this.transform.InverseTransformPoint(localBounds.center);
        boundCollider.size = localBounds.size;
        boundCollider.isTrigger = isTrigger;

    }

    public void MakeBounds(GameObject go)
    {
        Collider[] colliders = go.GetComponentsInChildren<Collider>();
        _bounds.center = go.transform.position;
        _bounds.size = Vector3.zero;

        foreach (Collider coll in colliders)
        {
            _bounds.Encapsulate(coll.bounds);
        }
    }

    public void ResetBound()
    {
        _bounds.center = Vector3.zero;
        _bounds.size = Vector3.zero;
    }
}
