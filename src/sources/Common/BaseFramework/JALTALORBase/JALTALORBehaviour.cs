using UnityEngine;
using System;

/// <summary>
/// Basic MonoBehaviour like abstraction class to facilitate project-wide customization and code reuse
/// </summary>
[Obsolete("Not use this class.")]
public abstract class JALTALORBehaviour : MonoBehaviour{

    /// <summary>
    /// Initializes the fields
    /// </summary>
    protected void Awake()
    {
        // Unity calls Awake, Update and OnDisable here. They are not virtual, so subclasses
        // override the JALTALOR hooks instead.
        JALTALORAwake();
    }

    /// <summary>
    /// Virtual variant of Awake method
    /// </summary>
    protected virtual void JALTALORAwake() { }

    /// <summary>
    /// Performs update/loop-based logic
    /// </summary>
    protected void Update()
    {
        JALTALORUpdate();
    }

    /// <summary>
    /// Virtual variant of Update method
    /// </summary>
    public virtual void JALTALORUpdate() { }

    /// <summary>
    /// Called when script instance becomes disabled.
    /// </summary>
    protected void OnDisable()
    {
        JALTALOROnDisable();
    }

    /// <summary>
    /// Called when this script instance becomes disabled.
    /// </summary>
    public abstract void JALTALOROnDisable();

    /// <summary>
    /// Only the delegate's method name reaches Unity, which looks it up by name on this component.
    /// The delegate's target object is ignored.
    /// </summary>
    protected void Invoke(Action task, float time)
    {
        base.Invoke(task.Method.Name, time);
    }

    protected void InvokeRepeating(Action task, float time, float repeatRate)
    {
        // The method is looked up by name in the same way as Invoke, so the same rules apply.
        base.InvokeRepeating(task.Method.Name, time, repeatRate);
    }

    protected void CancelInvoke(Action task)
    {
        // Cancels every pending invocation with that method name on this component.
        base.CancelInvoke(task.Method.Name);
    }
}
