/*
 * Slows the vehicle while it pushes sand by raising linear and angular drag on those of its
 * rigidbodies that carry VPPIntegration or VPVehicleJoint. Init collects these bodies, sets the
 * maximum intensity and the drag per step, and enables the component; Start turns the component
 * off if Init has not run yet. SetDragIntensity arms a change. Each frame, DragForce eases drag
 * toward the target while a wheel is grounded and the average tire y-force is above -2000, and
 * clears it to zero otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;

public class SandDrag : MonoBehaviour
{
    [Tooltip("El valor de drag que se va a aplicar al vehículo como máximo, debe ser el valor más bajo que permita detener al vehículo")]
    [SerializeField] private float maxDrag = 20f;

    [Tooltip("El ratio de altura del montón que se está empujando respecto a la pala en el que se empezará a aplicar un drag al vehículo")]
    public float pushedSandRatioToStartWorking = 0.1f;

    private Rigidbody[] _vehicleRawRbs;
    private List<Rigidbody> _vehicleRbs;
    private IWheels _wheels;
    /// <summary>
    /// Maximum intensity from Init, read by SandContainer as its full-push threshold.
    /// </summary>
    [System.NonSerialized] public int maxIntensity;
    private int _dragIntensity;
    private float dragValuePerIntensity;
    private bool intensityHasChanged;
    private bool mustApplyIntensity;

    void Start()
    {
        if (_vehicleRawRbs == null)
        {
            this.enabled = false;
        }
    }

    public void Init(IVehicleService vehicleService, int maxDragIntensity)
    {
        maxIntensity = maxDragIntensity;
     
        _vehicleRbs = new List<Rigidbody>();
    
         _vehicleRawRbs = ((Vehicle) vehicleService.MainVehicle.Dynamics).VehicleBase.GetComponentsInChildren<Rigidbody>();
         

        foreach (var rb in _vehicleRawRbs)
        {
           
            if (rb.GetComponent<VPPIntegration>() != null || rb.GetComponent<VehiclePhysics.VPVehicleJoint>() != null)
            {
               
                _vehicleRbs.Add(rb);
                
            }
        }


        _wheels = vehicleService.MainVehicle.Dynamics.Wheels;

        // Drag per intensity step; for example, maxDrag 20 over intensity 6 gives about 3.33.
        dragValuePerIntensity = maxDrag / maxDragIntensity;
            
        this.enabled = true;
    }

    void Update()
    {
        DragForce();
    }

    private float GetWheelsForce()
    {
        float wheelsForce = 0;
        foreach (var wheel in _wheels.WheelStates())
        {
            wheelsForce += wheel.tireForce.y;
        }

        return wheelsForce / _wheels.WheelStates().Length;
    }
    private bool AreWheelsGrounded()
    {
        foreach (var wheel in _wheels.WheelStates())
        {
            if (wheel.grounded)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Only a new value arms the easing; repeating the current intensity does nothing.
    /// </summary>
    public void SetDragIntensity(int intensity)
    {
        if (_dragIntensity != intensity)
        {
            _dragIntensity = intensity;
            mustApplyIntensity = true;
        }
    }

    
    private void DragForce()
    {
        if (GetWheelsForce() > -2000f  && mustApplyIntensity && AreWheelsGrounded())
        {
            foreach (var rb in _vehicleRbs)
            {
                // Moves halfway from the current drag each frame: starting from zero toward 10 it
                // goes 5, 7.5, 8.75 and so on, until the values are approximately equal and arming
                // clears. Angular drag follows the same value.
                float appliedValue = Mathf.Lerp(rb.drag, dragValuePerIntensity * _dragIntensity, 0.5f);
                rb.drag = appliedValue;
                rb.angularDrag = appliedValue;

                if (Mathf.Approximately(appliedValue, dragValuePerIntensity * _dragIntensity))
                {
                    mustApplyIntensity = false;
                }
            }

        }
        else if (GetWheelsForce() < -2000f || !AreWheelsGrounded() )
        {
            foreach (var rb in _vehicleRbs)
            {
                // Stops at the first body already at zero, so clearing and re-arming happen only
                // while drag remains. Re-arming lets drag ease back in once the conditions return.
                if (rb.drag == 0f)
                {
                    return;
                }
                rb.drag = 0f;
                rb.angularDrag = 0f;

                mustApplyIntensity = true;
            }
        }
    }

    private void OnDestroy()
    {
        if (_vehicleRbs != null)
        {
            _vehicleRbs.Clear();
            _vehicleRbs = null;
        }
    }
}
