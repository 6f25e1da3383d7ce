// Stand-in for Unity's UnityEngine.Events: events a component raises (a Button's onClick, a Toggle's
// onValueChanged); its persistent calls (set as the scene or prefab holds them, UnityEventTools), then the listeners
// added in code, are called in order by Invoke.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        public abstract int GetPersistentEventCount();
    }

    public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : Delegate
    {
        readonly List<TAction> listeners = new List<TAction>();
        readonly List<TAction> persistentCalls = new List<TAction>();

        public void AddListener(TAction call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            listeners.Add(call);
        }

        public void RemoveListener(TAction call) => listeners.Remove(call);
        public override void RemoveAllListeners() => listeners.Clear();
        public override int GetPersistentEventCount() => persistentCalls.Count;

        // A persistent call stays when the listeners are removed, and a copy of its component (Instantiate) keeps it,
        // still to the same object (a call to an object of the copied hierarchy is not remapped here).
        internal void AddPersistentListener(TAction call) => persistentCalls.Add(call ?? throw new ArgumentNullException(nameof(call)));
        internal void KeepPersistentCalls(UnityEventBase<TAction> original) => persistentCalls.AddRange(original.persistentCalls);

        // A listener removed while the event runs is still called this time, as in Unity.
        protected List<TAction> Listeners() => persistentCalls.Concat(listeners).ToList();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (var l in Listeners()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (var l in Listeners()) l(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var l in Listeners()) l(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (var l in Listeners()) l(arg0, arg1, arg2);
        }
    }
}
