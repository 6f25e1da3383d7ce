using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store the pieces of the snow plow: the blade colliders of each mode and the transforms turned when the blade rotates or lifts.
/// </summary>
public class SnowPlowDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// Blade colliders: one set is active while the blade floats over the ground, the other one in normal mode.
    /// </summary>
    [Serializable]
    public class SnowPlowObject
    {
        [NotNull]
        public GameObject _floatingModeCollider;

        [NotNull]
        public GameObject _normalModeCollider;
    }

    /// <summary>
    /// A transform turned between two angles (degrees) as the blade moves from 0 to 1.
    /// </summary>
    [Serializable]
    public class RotationContainer
    {
        [NotNull]
        public GameObject Component;

        public float RotationA;

        public float RotationB;

        public bool Invert;
    }

    [Serializable]
    public class SnowPlowContainer
    {
        public List<RotationContainer> RotateLeftBladeContainer = new List<RotationContainer>();

        public List<RotationContainer> RotateRightBladeContainer = new List<RotationContainer>();

        public List<RotationContainer> LiftBladeContainer = new List<RotationContainer>();
    }

    public List<SnowPlowObject> snowPlowObjects = new List<SnowPlowObject>();

    public SnowPlowContainer snowplowContainer = new SnowPlowContainer();
}
