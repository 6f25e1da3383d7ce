// Stand-in for PlayMaker's PlayMakerFSM component: the MonoBehaviour that owns and runs one Fsm. Awake prepares
// the FSM, Start starts it (if an event has not already), Update/FixedUpdate/LateUpdate drive its actions,
// disabling stops it (and enabling restarts it, as RestartOnEnable says). An instantiated copy gets its own Fsm,
// cloned from the original's. FsmList holds the enabled FSMs, for BroadcastEvent and FindFsmOnGameObject.
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    static readonly List<PlayMakerFSM> fsmList = new List<PlayMakerFSM>();

    Fsm fsm;

    /// <summary>The FSM this component runs; made empty on first use, for the host to build (Fsm.AddState ...).</summary>
    public Fsm Fsm
    {
        get
        {
            if (fsm == null) fsm = new Fsm { Owner = this, Name = "FSM" };
            return fsm;
        }
    }

    public string FsmName { get => Fsm.Name; set => Fsm.Name = value; }
    public string FsmDescription { get => Fsm.Description; set => Fsm.Description = value; }
    public FsmVariables FsmVariables => Fsm.Variables;
    public FsmState[] FsmStates => Fsm.States;
    public FsmEvent[] FsmEvents => Fsm.Events;
    public FsmTransition[] FsmGlobalTransitions => Fsm.GlobalTransitions;
    public string ActiveStateName => Fsm.ActiveStateName;

    /// <summary>The enabled FSM components.</summary>
    public static List<PlayMakerFSM> FsmList => fsmList;

    /// <summary>Sends the event to this FSM (starting it first if it hasn't started).</summary>
    public void SendEvent(string eventName) => Fsm.Event(eventName);

    public void SetState(string stateName) => Fsm.SetState(stateName);

    public static PlayMakerFSM FindFsmOnGameObject(GameObject go, string fsmName) =>
        go == null ? null : go.GetComponents<PlayMakerFSM>().FirstOrDefault(f => f.FsmName == fsmName);

    public static void BroadcastEvent(string fsmEventName)
    {
        if (!string.IsNullOrEmpty(fsmEventName)) BroadcastEvent(FsmEvent.GetFsmEvent(fsmEventName));
    }

    public static void BroadcastEvent(FsmEvent fsmEvent)
    {
        foreach (var f in fsmList.ToList()) f.Fsm.Event(fsmEvent);
    }

    void Awake() => Fsm.Init(this);

    void OnEnable()
    {
        if (!fsmList.Contains(this)) fsmList.Add(this);
        if (Fsm.RestartOnEnable && Fsm.EverStarted && !Fsm.Started) Fsm.Start();
    }

    void Start()
    {
        if (!Fsm.Started) Fsm.Start();
    }

    void Update() => Fsm.Update();
    void FixedUpdate() => Fsm.FixedUpdate();
    void LateUpdate() => Fsm.LateUpdate();

    void OnDisable()
    {
        fsmList.Remove(this);
        if (Fsm.RestartOnEnable) Fsm.Stop();
    }

    void OnDestroy()
    {
        fsmList.Remove(this);
        Fsm.Stop();
    }

    // Object.Instantiate copies components member-wise: give the copy its own FSM, owned by the copy.
    internal override Object CloneObject()
    {
        var copy = (PlayMakerFSM)base.CloneObject();
        copy.fsm = fsm?.Clone();
        if (copy.fsm != null) copy.fsm.Owner = copy;
        return copy;
    }

    public override string ToString() => name + " : " + FsmName;
}
