using UnityEngine;

/// <summary>
/// Overheat smoke descriptor: where the smoke comes out.
/// </summary>
public partial class OverHeatSmokeDescriptor
{
    /// <summary>
    /// Local position, on this GameObject, where the smoke prefab is placed when the engine overheats.
    /// </summary>
    public Vector3 smokePosition;
}
