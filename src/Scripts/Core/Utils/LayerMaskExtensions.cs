using UnityEngine;

/// <summary>
/// Helpers over layer masks.
/// </summary>
public static class LayerMaskExtensions
{
    /// <summary>
    /// Whether the layer (a layer number, 0-31) is one of the layers of the mask.
    /// </summary>
    /// <param name="mask">The layer mask.</param>
    /// <param name="layer">The layer number.</param>
    /// <returns><c>true</c> if the mask holds the layer.</returns>
    public static bool IsLayerInLayerMask(this LayerMask mask, int layer)
    {
        if (layer < 0 || layer > 31)
        {
            return false;
        }

        return (mask.value & (1 << layer)) != 0;
    }
}
