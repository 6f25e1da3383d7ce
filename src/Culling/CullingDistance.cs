using UnityEngine;

/// <summary>
/// Cull distance of each culling layer, shared by the cameras that use it.
/// </summary>
public class CullingDistance : ScriptableObject
{
    public float[] cullingDistances = new float[7];
}
