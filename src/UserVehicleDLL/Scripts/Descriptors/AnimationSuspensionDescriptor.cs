/*
 * Holds inspector references and values for an animated suspension; Unity adds an Animator
 * alongside it and allows only one per GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Handle the vertical bellows tilt
/// </summary>
[RequireComponent(typeof(Animator))]
[DisallowMultipleComponent]
public class AnimationSuspensionDescriptor : MonoBehaviour
{
    [NotNull]
    [FormerlySerializedAs("BodyTransform")]
    public Transform bodyTransform;

    [NotNull]
    [FormerlySerializedAs("Animator")]
    public Animator animator;

    public bool OverrideBehaviour;

    /// <summary>
    /// Range limits these inspector values to 0 through 1.
    /// </summary>
    [Range(0, 1)]
    public float OverrideFrontSuspension;

    [Range(0, 1)]
    public float OverrideRearSuspension;

    public Vector3 SuspensionFailureOffset;
}
