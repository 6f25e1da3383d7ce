using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(RigidBodyObservable))]

/// <summary>
///  The DumperCallZone has a LaneID to know which truck to call
/// </summary>
public class DumperCallZoneDescriptor : MonoBehaviour
{
    public int LaneID;
    public RigidBodyObservable securityTrigger;
    public DumperType dumperType;
}
