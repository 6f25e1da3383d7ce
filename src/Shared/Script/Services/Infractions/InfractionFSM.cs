/*
 * Base for infraction state machines driven by SetInfraction; disposing destroys their GameObject.
 */
using TellaDor.Services.Infraction;
using UnityEngine;

public abstract class InfractionFSM : InfractionMonobehaviour
{
    public abstract void SetInfraction(bool isInfraction);
    public override void Dispose()
    {
        Destroy(gameObject);
    }
}
