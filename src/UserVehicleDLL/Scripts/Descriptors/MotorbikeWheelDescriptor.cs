using UnityEngine;

/// <summary>
/// Store the references to motor bike elements
/// </summary>
[DisallowMultipleComponent]
public class MotorbikeWheelDescriptor : WheelsDescriptor
{
}
