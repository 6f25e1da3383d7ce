using System;
using UnityEngine;

/// <summary>
/// Debounces a boolean signal and detects its edges: the filtered signal goes high once the raw signal has stayed
/// high for riseTime seconds, and low once it has stayed low for fallTime seconds. OnHigh is raised (and HighPulse
/// is true for that update) when the filtered signal goes high. Call Update once a frame (or physics step).
/// </summary>
public class FilteredSignalEdge
{
    private readonly Func<bool> source;
    private readonly float riseTime;
    private readonly float fallTime;

    private float timeInOtherState;

    public event Action OnHigh;

    /// <summary>The last raw value given.</summary>
    public bool RawSignal { get; private set; }

    private bool filteredSignal;

    /// <summary>True during the update in which the filtered signal went high.</summary>
    public bool HighPulse { get; private set; }

    public FilteredSignalEdge(float riseTime, float fallTime)
    {
        this.riseTime = Mathf.Max(0f, riseTime);
        this.fallTime = Mathf.Max(0f, fallTime);
    }

    /// <summary>Reads its raw signal from source on each Update().</summary>
    public FilteredSignalEdge(Func<bool> source, float riseTime, float fallTime) : this(riseTime, fallTime)
    {
        this.source = source;
    }

    /// <summary>Samples the source given at construction.</summary>
    public void Update()
    {
        Update(source != null && source());
    }

    public void Update(bool rawSignal)
    {
        Update(rawSignal, Time.inFixedTimeStep ? Time.fixedDeltaTime : Time.deltaTime);
    }

    public void Update(bool rawSignal, float deltaTime)
    {
        RawSignal = rawSignal;
        HighPulse = false;

        if (rawSignal == filteredSignal)
        {
            timeInOtherState = 0f;
            return;
        }

        timeInOtherState += deltaTime;
        if (timeInOtherState < (rawSignal ? riseTime : fallTime)) return;

        filteredSignal = rawSignal;
        timeInOtherState = 0f;
        if (rawSignal)
        {
            HighPulse = true;
            OnHigh?.Invoke();
        }
    }
}
