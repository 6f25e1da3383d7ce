using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mirrors of a vehicle: the render textures its mirror cameras draw into and the renderers (mirror glasses) that show
/// them. A <see cref="RearviewDescriptor"/> of the cabin takes from here the texture with its texture's name and the
/// renderer whose material bears that name.
/// </summary>
public class VehicleRearviewsDescriptor : MonoBehaviour
{
    /// <summary>
    /// The render textures of the vehicle's mirrors.
    /// </summary>
    public List<RenderTexture> rearviews = new List<RenderTexture>();

    /// <summary>
    /// The renderers of the vehicle's mirror glasses.
    /// </summary>
    public List<Renderer> rearviewsRenderers = new List<Renderer>();
}
