using System;
using UnityEngine;

/// <summary>
/// Drives one state of an Animator by hand: the animator is paused and the state's normalized time follows
/// a target factor (0..1), moving towards it at a limited speed so the visual changes smoothly.
/// </summary>
[Serializable]
public class AnimationTween
{
    [Tooltip("Normalized time units per second that the animation may advance towards its target.")]
    [SerializeField] private float tweenSpeed = 1f;

    private Animator animator;
    private string stateName;
    private float currentFactor;

    public float CurrentFactor => currentFactor;

    public void Setup(Animator animator, string stateName)
    {
        this.animator = animator;
        this.stateName = stateName;
        currentFactor = 0f;
        animator.speed = 0f;
        animator.Play(stateName, 0, currentFactor);
    }

    public void PlayAnimationTween(float factor)
    {
        if (animator == null)
            return;

        factor = Mathf.Clamp01(factor);
        currentFactor = tweenSpeed > 0f ? Mathf.MoveTowards(currentFactor, factor, tweenSpeed * Time.deltaTime) : factor;
        animator.Play(stateName, 0, currentFactor);
    }
}
