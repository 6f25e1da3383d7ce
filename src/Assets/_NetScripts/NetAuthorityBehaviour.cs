using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A networked component that keeps its object's state in step across the simulators: once the object is on the
/// network every peer runs NetStart; the object's authority then runs NetUpdate sendRate times a second, which
/// sends the state (a [Command] that the server passes on with a [ClientRpc]) for the peers without authority to
/// apply. The object is on the network after the scene is spawned, so the orchestrator calls Start again then
/// (NetInitializeThirdStepPlugin).
/// </summary>
public abstract class NetAuthorityBehaviour : NetworkBehaviour
{
    /// <summary>
    /// NetUpdate calls a second on the authority.
    /// </summary>
    protected float sendRate = 10;

    private bool netStarted;
    private float nextSendTime;

    public void Start()
    {
        if (netStarted || (!isServer && !isClient))
        {
            return;
        }

        netStarted = true;
        DefaultConfiguration();
        NetStart();
        nextSendTime = Time.time;
    }

    private void Update()
    {
        if (!netStarted || !hasAuthority || Time.time < nextSendTime)
        {
            return;
        }

        nextSendTime = Time.time + (sendRate > 0 ? 1f / sendRate : 0f);
        NetUpdate();
    }

    protected virtual void NetStart()
    {
    }

    protected abstract void NetUpdate();

    /// <summary>
    /// Whether the object has what this behaviour syncs.
    /// </summary>
    protected abstract bool ShouldAddBehaviour();

    /// <summary>
    /// Takes from the object what this behaviour syncs.
    /// </summary>
    protected abstract void AddBehaviourToGameObject();

    /// <summary>
    /// Sets sendRate (and what else the behaviour needs) before it starts.
    /// </summary>
    protected virtual void DefaultConfiguration()
    {
        sendRate = 10;
    }
}
