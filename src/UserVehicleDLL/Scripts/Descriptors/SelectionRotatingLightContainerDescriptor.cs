using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the vehicle model: the places (one a rotating light of the lights prefab) where the rotating lights are
/// put; a vehicle that has it gets the rotary lights (and writes their status on the data bus).
/// </summary>
public class SelectionRotatingLightContainerDescriptor : BaseVehicleDescriptor
{
    public List<Transform> selectionRotatingLightContainers = new List<Transform>();
}
