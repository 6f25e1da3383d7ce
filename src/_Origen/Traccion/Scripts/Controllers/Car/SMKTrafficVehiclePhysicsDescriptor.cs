/*
 * Exposes the serialized front and back wheel colliders and the body collider of a traffic vehicle
 * as read-only properties, and has an empty disable hook.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

public class SMKTrafficVehiclePhysicsDescriptor : SMKBehaviour
{
    [SerializeField]
    private List<WheelCollider> _frontWheels;

    [SerializeField]
    private List<WheelCollider> _backWheels;

    [SerializeField]
    private Collider _collider;

    public List<WheelCollider> FrontWheels => _frontWheels;
    public List<WheelCollider> BackWheels => _backWheels;
    public Collider VehicleCollider => _collider;

    public override void SMKOnDisable()
    {
        
    }
}
