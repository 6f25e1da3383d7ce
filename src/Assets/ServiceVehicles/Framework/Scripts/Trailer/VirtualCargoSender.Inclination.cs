using UnityEngine;

public partial class VirtualCargoSender
{
    // Reference axis for the sign of the bed inclination: the x of its cross product with the bed's up tells
    // whether the bed tilts forwards or backwards.
    [SerializeField] private Vector3 angleSign = Vector3.up;
}
