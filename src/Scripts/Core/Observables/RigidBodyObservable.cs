using System;
using UnityEngine;

/// <summary>
/// Lets other objects observe this GameObject's trigger contacts: each Unity trigger message is raised
/// again as an event with the other collider and this GameObject.
/// </summary>
public class RigidBodyObservable : MonoBehaviour
{
    public event Action<Collider, GameObject> OnTriggerEnterObserver;

    public event Action<Collider, GameObject> OnTriggerStayObserver;

    public event Action<Collider, GameObject> OnTriggerExitObserver;

    private void OnTriggerEnter(Collider other)
    {
        if (OnTriggerEnterObserver != null)
            OnTriggerEnterObserver(other, gameObject);
    }

    private void OnTriggerStay(Collider other)
    {
        if (OnTriggerStayObserver != null)
            OnTriggerStayObserver(other, gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        if (OnTriggerExitObserver != null)
            OnTriggerExitObserver(other, gameObject);
    }
}
