// Stand-in for PlayMaker's FsmEvent, FsmEventTarget and FsmOwnerDefault: events are named and registered once
// by name (FsmEvent.GetFsmEvent), FINISHED being the one sent when every action of a state has finished; an
// event target says which FSMs an action's event goes to; an owner default picks the owner or a given object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmEvent : IComparable
    {
        static readonly Dictionary<string, FsmEvent> registry = new Dictionary<string, FsmEvent>();
        static readonly List<FsmEvent> eventList = new List<FsmEvent>();

        /// <summary>Makes (and registers) the event of that name; use GetFsmEvent to get the registered one.</summary>
        public FsmEvent(string name)
        {
            Name = name ?? string.Empty;
            if (Name.Length > 0 && !registry.ContainsKey(Name)) AddFsmEvent(this);
        }

        public FsmEvent(FsmEvent source) : this(source?.Name) { IsGlobal = source != null && source.IsGlobal; }

        public string Name { get; set; }
        public bool IsSystemEvent { get; set; }
        public bool IsGlobal { get; set; }
        public string Path { get; set; } = string.Empty;

        public static List<FsmEvent> EventList => eventList;

        public static FsmEvent Finished => SystemEvent("FINISHED");

        public static bool IsNullOrEmpty(FsmEvent fsmEvent) => fsmEvent == null || string.IsNullOrEmpty(fsmEvent.Name);
        public static bool EventListContains(string eventName) => eventName != null && registry.ContainsKey(eventName);
        public static FsmEvent FindEvent(string eventName) => eventName != null && registry.TryGetValue(eventName, out var e) ? e : null;
        public static bool IsEventGlobal(string eventName) => FindEvent(eventName)?.IsGlobal ?? false;

        /// <summary>The registered event of that name, made if there is none yet.</summary>
        public static FsmEvent GetFsmEvent(string eventName)
        {
            if (eventName == null) return null;
            return FindEvent(eventName) ?? new FsmEvent(eventName);
        }

        public static FsmEvent GetFsmEvent(FsmEvent fsmEvent) => fsmEvent == null ? null : GetFsmEvent(fsmEvent.Name);

        public static FsmEvent AddFsmEvent(FsmEvent fsmEvent)
        {
            if (FindEvent(fsmEvent.Name) is FsmEvent existing) return existing;
            registry[fsmEvent.Name] = fsmEvent;
            eventList.Add(fsmEvent);
            return fsmEvent;
        }

        static FsmEvent SystemEvent(string name)
        {
            var e = GetFsmEvent(name);
            e.IsSystemEvent = true;
            return e;
        }

        public int CompareTo(object obj) => string.CompareOrdinal(Name, (obj as FsmEvent)?.Name);
        public override string ToString() => Name;
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    /// <summary>A GameObject parameter that is either the FSM's owner or a given GameObject.</summary>
    public class FsmOwnerDefault
    {
        public FsmOwnerDefault() { GameObject = new FsmGameObject(); }

        public OwnerDefaultOption OwnerOption { get; set; }
        public FsmGameObject GameObject { get; set; }

        internal FsmOwnerDefault Clone(Func<NamedVariable, NamedVariable> cloneVariable) =>
            new FsmOwnerDefault { OwnerOption = OwnerOption, GameObject = (FsmGameObject)cloneVariable(GameObject) };
    }

    /// <summary>Where an action's event goes: this FSM, the FSMs on a GameObject, one named FSM, a given FSM, or all.</summary>
    public class FsmEventTarget
    {
        public enum EventTarget { Self, GameObject, GameObjectFSM, FSMComponent, BroadcastAll, HostFSM, SubFSMs }

        public EventTarget target;
        public FsmBool excludeSelf = new FsmBool();
        public FsmOwnerDefault gameObject = new FsmOwnerDefault();
        public FsmString fsmName = new FsmString();
        public FsmBool sendToChildren = new FsmBool();
        public PlayMakerFSM fsmComponent;

        public FsmEventTarget() { }

        public FsmEventTarget(FsmEventTarget source)
        {
            if (source == null) return;
            target = source.target;
            excludeSelf = new FsmBool(source.excludeSelf);
            gameObject = new FsmOwnerDefault { OwnerOption = source.gameObject?.OwnerOption ?? OwnerDefaultOption.UseOwner, GameObject = new FsmGameObject(source.gameObject?.GameObject) };
            fsmName = new FsmString(source.fsmName);
            sendToChildren = new FsmBool(source.sendToChildren);
            fsmComponent = source.fsmComponent;
        }

        public void ResetParameters()
        {
            excludeSelf = new FsmBool();
            gameObject = new FsmOwnerDefault();
            fsmName = new FsmString();
            sendToChildren = new FsmBool();
            fsmComponent = null;
        }

        internal FsmEventTarget Clone(Func<NamedVariable, NamedVariable> cloneVariable) => new FsmEventTarget
        {
            target = target,
            excludeSelf = (FsmBool)cloneVariable(excludeSelf),
            gameObject = gameObject?.Clone(cloneVariable),
            fsmName = (FsmString)cloneVariable(fsmName),
            sendToChildren = (FsmBool)cloneVariable(sendToChildren),
            fsmComponent = fsmComponent,
        };
    }
}
