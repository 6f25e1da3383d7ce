/*
 * Abstract base for machinery descriptors, with serializable part types for cylinders, bellcranks,
 * pistons and telescopic cylinders. ValidateDescriptor runs the null-field check on every object
 * that GetObjectsToCheck returns, stops at the first failure with a titled message, and then falls
 * through to the base check of the component itself.
 */
using System;   
using UnityEngine;

/// <summary>
/// Base machinery descriptor.
/// Used to get the needed pieces of the machinery.
/// </summary>
public abstract class MachineryDescriptor : BaseVehicleDescriptor
{
    protected MachineryDescriptor()
    {
    }

    /// <summary>
    /// Three Transforms of a hydraulic cylinder: axis, piston and link.
    /// </summary>
    [Serializable]
    public class Cylinder
    {
        [NotNull]
        public Transform axis;

        [NotNull]
        public Transform piston;

        [NotNull]
        public Transform link;
    }

    [Serializable]
    public class Bellcrank
    {
        [NotNull]
        public Transform axis;

        [NotNull]
        public Transform front;

        [NotNull]
        public Transform bucketAxis;

        [NotNull]
        public Transform bucketLink;

        [NotNull]
        public float bellcrankLength;

        [NotNull]
        public float bellcrankBucketLength;
    }

    [Serializable]
    public class Piston
    {
        public Transform t;
        public float length;
        public bool canShift = true;
    }

    /// <summary>
    /// Axis and link with an ordered array of pistons, each with a length and a shift flag.
    /// </summary>
    [Serializable]
    public class TelescopicCylinder
    {
        public Transform axis;
        public Piston[] pistons;
        public Transform link;        
    }

    public override bool ValidateDescriptor()
    {
        var objectsToCheck = GetObjectsToCheck();
        ValidateMsg = string.Empty;
        var message = string.Empty;
        foreach (var objectToCheck in objectsToCheck)
        {
            var areThereNullFields = ValidationUtils.AreThereNullFields(objectToCheck, out message);

            // Check Null Fields
            if (areThereNullFields)
            {
                ValidateMsg += Title();
                ValidateMsg += message;
                // Returning keeps the message; base.ValidateDescriptor clears ValidateMsg first.
                return false;
            }
        }

        return base.ValidateDescriptor();
    }

    /// <summary>
    /// Returns an empty array by default, so only the base check runs; subclasses list their parts
    /// here.
    /// </summary>
    protected virtual object[] GetObjectsToCheck()
    {
        return new object[] { };
    }
}
