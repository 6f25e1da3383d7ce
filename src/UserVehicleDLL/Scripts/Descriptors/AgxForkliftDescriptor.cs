using UnityEngine;

/// <summary>
/// The forklift descriptor
/// </summary>
public class AGXForkliftDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// Animators assigned in the inspector; this class adds no logic.
    /// </summary>
    public Animator MastAnimatorController;

    public Animator MastHydraulicsAnimatorController;
}
