/*
 * Fires the infraction event on every SetInfraction(true) after Init and keeps IsInfringing true
 * until the next frame; calls with false are ignored.
 */
using TellaDor.Util;
using System.Collections;
using UnityEngine;

public class DiscreteInfraction : InfractionFSM
{
    private bool isInfringing;

    public override void SetInfraction(bool isInfraction)
    {
        if (_initialized && isInfraction)
        {
            isInfringing = true;
            FireInfractionEvent();
            StartCoroutine(SetInfractionToFalse());
        }
    }

    public override bool IsInfringing() => isInfringing;

    public override void Init()
    {
        _initialized = true;
    }

    private IEnumerator SetInfractionToFalse()
    {
        // yield return null resumes one frame later, so the true state lasts only through the
        // current frame.
        yield return null;
        isInfringing = false;
    }
}
