/*
 * Holds one vehicle's Unity lights grouped by function, plus the blink period, and exposes them
 * read-only to the lights controller. It also finds the vehicle mesh under the same root and
 * filters that mesh's shared materials by configured names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VehicleLightsDescriptor : JALTALORBehaviour
{
    public string[] materialNames;
    public Light[] positionLights;
    public Light[] beamLights;
    public Light[] fullBeamLights;
    public Light[] rearFogLights;
    public Light[] frontFogLights;
    public Light[] leftBlinkerLights;
    public Light[] rightBlinkerLights;
    public Light[] rearGearLights;
    public Light[] brakeLights;
    public Light[] rearEmergencyLights;
    public Light[] rotatingLights;
    public Light[] frontWorkLights;
    public Light[] backWorkLights;
    /// <summary>
    /// Blink period in the units the blink coroutine expects; the controller reads it only from the
    /// main vehicle's descriptor.
    /// </summary>
    public float blinkTime = 0.5f;

    private VehicleMeshDescriptor vehicle;

    /// <summary>
    /// Shared materials of the main mesh whose name without a trailing " (Instance)" appears in
    /// materialNames, skipping nulls and duplicates; e.g. "X (Instance)" matches the entry "X". The
    /// list is rebuilt on each read.
    /// </summary>
    public List<Material> LightsMaterial 
    { 
        get
        {
            List<Material> materials = new List<Material>();
            foreach (Material mat in Vehicle.mainSkinnedMesh.sharedMaterials)
            {
                if (!ObjectUtil.IsNull(mat) && materialNames.Contains(mat.name.Replace(" (Instance)", "")) && !materials.Contains(mat))
                {
                    materials.Add(mat);
                }
            }
            return materials;
        } 
    }
    /// <summary>
    /// Looked up lazily from the root of this object's hierarchy, including inactive children, and
    /// cached; the search repeats while the result is null.
    /// </summary>
    public VehicleMeshDescriptor Vehicle { get { 
            if (ObjectUtil.IsNull(vehicle))
            {
                vehicle = transform.root.GetComponentInChildren<VehicleMeshDescriptor>(true);
            }
            return vehicle; 
    } }

    public Light[] PositionLights => positionLights;
    public Light[] BeamLights => beamLights;
    public Light[] FullBeamLights => fullBeamLights;
    public Light[] RearFogLights => rearFogLights;
    public Light[] FrontFogLights => frontFogLights;
    public Light[] LeftBlinkerLights => leftBlinkerLights;
    public Light[] RightBlinkerLights => rightBlinkerLights;
    public Light[] RearGearLights => rearGearLights;
    public Light[] BrakeLights => brakeLights;
    public Light[] RearEmergencyLights => rearEmergencyLights;
    public Light[] RotatingLights => rotatingLights;
    public Light[] FrontWorkLights => frontWorkLights;
    public Light[] BackWorkLights => backWorkLights;
    public float BlinkTime => blinkTime;
    public override void JALTALOROnDisable()
    {
    }
}
