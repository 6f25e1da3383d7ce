/*
 * Runs coroutines through the Timing library, giving each owner object its own Timing component on
 * this GameObject. GlobalInitialization comes first: it keeps Timing.Instance alive across scene
 * loads and raises OnServiceReady. Start and stop calls reach the owner's component through
 * GetTiming, which creates it on first use.
 */
using TellaDor.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using Zenject;

public class CoroutineService : MonoBehaviour, ICoroutineService
{

    public string ServiceName => "Coroutine Service";

    public bool IsServiceReady { get; private set; }

    public event ServiceReady OnServiceReady;

    public event ServiceInitializationFailed OnServiceFailed;

    public void GlobalInitialization()
    {
        DontDestroyOnLoad(Timing.Instance);
        IsServiceReady = true;
        // The event is raised without a null check, so a handler must be attached before
        // GlobalInitialization runs.
        OnServiceReady(this);
    }

    public void CallDelayed(float delay, Action action)
    {
        Timing.CallDelayed(delay, action);
    }

    public IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine)
    {
        return StartCoroutine(obj, coroutine, Segment.Update);
    }

    public IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine, Segment segment)
    {
        return GetTiming(obj).RunCoroutineOnInstance(coroutine, segment);
    }

    public void StopCoroutine(object obj, IEnumerator<float> coroutine)
    {
        GetTiming(obj).KillCoroutineOnInstance(coroutine);
    }

    /// <summary>
    /// Destroying the owner's whole Timing component ends all of its coroutines at once. An owner
    /// that has no component yet gets one added and then destroyed.
    /// </summary>
    public void StopAllCoroutines(object obj)
    {
        var timing = GetTiming(obj);
        timings.Remove(obj);
        Destroy(timing);
    }

    Dictionary<object, Timing> timings = new Dictionary<object, Timing>();

    /// <summary>
    /// Owners are matched by their own Equals and GetHashCode.
    /// </summary>
    Timing GetTiming(object obj)
    {
        if (!timings.ContainsKey(obj))
        {
            timings.Add(obj, gameObject.AddComponent<Timing>());
        }
        return timings[obj];
    }
}
