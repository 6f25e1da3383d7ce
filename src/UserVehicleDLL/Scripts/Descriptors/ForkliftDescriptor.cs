using UnityEngine;
/// <summary>
/// Store and get the information about the Forklift Mast and rail piston transform
/// </summary>
public class ForkliftDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// Fork and rail piston carry no NotNull mark.
    /// </summary>
    public Transform Fork;

    public Transform RailPiston;

    public Animator MastAnimatorController;
}
