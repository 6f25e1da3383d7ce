// Stand-in for Unity's UnityEngine.Events: events a component raises (a Button's onClick, a Toggle's
// onValueChanged); listeners added in code are called in order by Invoke, after the persistent calls of a UnityEvent.
using System;
using System.Collections.Generic;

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

        public void AddListener(TAction call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            listeners.Add(call);
        }

        public void RemoveListener(TAction call) => listeners.Remove(call);
        public override void RemoveAllListeners() => listeners.Clear();
        public override int GetPersistentEventCount() => 0;

        // A listener removed while the event runs is still called this time, as in Unity.
        protected List<TAction> Listeners() => new List<TAction>(listeners);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        // The calls that a scene or a prefab holds (Unity's editor sets them, UnityEventTools.AddPersistentListener): a copy
        // (Instantiate) keeps them, each aimed at the copy's own object where its target is one of the copy's.
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public override int GetPersistentEventCount() => m_PersistentCalls.Count;

        public void Invoke()
        {
            foreach (var call in m_PersistentCalls.ToArray()) call.Invoke();
            foreach (var l in Listeners()) l();
        }
    }

    /// <summary>A persistent call: a method without arguments of an object, by its name (none when the object is destroyed).</summary>
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;

        internal void Invoke()
        {
            if (m_Target != null) ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), m_Target, m_MethodName))();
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
