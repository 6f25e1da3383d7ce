/*
 * Lists render textures for the rear views; validation needs at least one before the base
 * null-field check runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Descriptor for the rearview real time update
/// </summary>
public class GlassDescriptor : BaseVehicleDescriptor
{
    public List<RenderTexture> GlassRenderTextures = new List<RenderTexture>();

    public override bool ValidateDescriptor()
    {
        // Covers both a null list and an empty one.
        if (ObjectUtil.IsNull(GlassRenderTextures) || !GlassRenderTextures.Any())
        {
            ValidateMsg = "There is no Rearviews attached to Vehicle Rearview Descriptor. Please fill";
            return false;
        }
        return base.ValidateDescriptor();
    }
}
