/*
 * Reports an infraction when a held infraction state turns on. SetInfraction sets the level, and
 * each frame after Init the FilteredSignalEdge polls IsInfringing and fires the infraction event
 * on its high edge.
 */
using TellaDor.Util;
using UnityEngine;

public class ContinuousInfraction : InfractionFSM
{
    private FilteredSignalEdge signalEdge;
    private bool isInfringing;
    public override bool IsInfringing() => isInfringing;

    public override void Init()
    {
        signalEdge = new FilteredSignalEdge(IsInfringing, 0.1f, 0.1f);
        signalEdge.OnHigh += HighFlankDetected;        
        _initialized = true;
    }

    private void HighFlankDetected()
    {
        FireInfractionEvent();
    }

    public override void SetInfraction(bool isInfraction)
    {
        isInfringing = isInfraction;
    }

    private void Update()
    {
        if (!_initialized)
            return;

        signalEdge.Update();
    }

}
