/*
 * Blade machinery with lift and tilt axes; both cylinders go to the base class for null-field
 * checks.
 */
using UnityEngine;

public class MachineryBladeDescriptor : MachineryDescriptor
{
    [NotNull]
    public Transform liftAngle;

    [NotNull]
    public Transform tiltAngle;

    public Cylinder liftCylinder;
    public Cylinder tiltCylinder;

    protected override object[] GetObjectsToCheck()
    {
        return new object[] { liftCylinder, tiltCylinder };
    }
}
