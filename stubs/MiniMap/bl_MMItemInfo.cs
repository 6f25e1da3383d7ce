// Stand-in for bl MiniMap's bl_MMItemInfo: the serialized settings of a minimap item (icon, colour, size) that a
// point of interest carries; nothing draws a minimap here, so it only holds the values.
using System;
using UnityEngine;

[Serializable]
public class bl_MMItemInfo
{
    public Vector3 Position;
    public Sprite Icon;
    public Color Color = Color.white;
    public float Size = 20f;
}
