// Stand-in for the Deformable Surface asset's DeformableSurfaceData: the settings of a deformable surface (quality of its maps, deepest offset).
using UnityEngine;

public class DeformableSurfaceData : ScriptableObject
{
    public TextureFormat MapsQuality = TextureFormat.RGBAFloat;

    public float MaxOffsetValue = 1f;
}
