/*
 * Connects the camera pivot's joint to the vehicle on Start, using the VPPIntegration's camera
 * target rigidbody when one is set and otherwise the vehicle's cached rigidbody. The descriptor is
 * fetched in Awake, before Start runs.
 */
using UnityEngine;
using VehicleDynamics;

public class CameraPivotHandler : MonoBehaviour
{
    private CameraPivotDescritor cameraPivotDescritor;

    private void Awake()
    {
        cameraPivotDescritor = GetComponent<CameraPivotDescritor>();
    }

    void Start()
    {
        ResolveRigibdobyAtJoint();
    }

    public void ResolveRigibdobyAtJoint()
    {
        VPPIntegration vppIntegration = GetComponentInParent<VPPIntegration>();
        if (vppIntegration.cameraTarget != null)
        {
            cameraPivotDescritor.joint.connectedBody = vppIntegration.cameraTarget;
        }
        else
        {
            Rigidbody rigidbody = vppIntegration.vehicle.cachedRigidbody;
            cameraPivotDescritor.joint.connectedBody = rigidbody;
        }
    }
}
