using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mirror meshes of a vehicle for the rearview service: the selection highlights ("Selection_" + mirror name, shown
/// while the trainee adjusts that mirror) and the mirror objects, whose unlit materials the service switches on and off
/// by side ("Left" / "Right" in their names).
/// </summary>
public class SelectionRearviewsDescriptor : MonoBehaviour
{
    /// <summary>
    /// The selection highlight meshes, one per mirror.
    /// </summary>
    public List<SkinnedMeshRenderer> selectionRearviews = new List<SkinnedMeshRenderer>();

    /// <summary>
    /// The mirror meshes.
    /// </summary>
    public List<SkinnedMeshRenderer> rearviewsObjects = new List<SkinnedMeshRenderer>();
}
