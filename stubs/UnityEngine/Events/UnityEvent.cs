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

        public void AddListener(TAction call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            listeners.Add(call);
        }

        public void RemoveListener(TAction call) => listeners.Remove(call);
        public override void RemoveAllListeners() => listeners.Clear();

        // The calls that a scene or a prefab holds (Unity's editor sets them, UnityEventTools.AddPersistentListener): they
        // stay when the listeners are removed, and a copy (Instantiate) keeps them, each aimed at the copy's own object
        // where its target is one of the copy's and the event is a serialized field of its component.
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public override int GetPersistentEventCount() => m_PersistentCalls.Count;

        internal void AddPersistentListener(TAction call) => m_PersistentCalls.Add(new PersistentCall { m_Target = (Object)call.Target, m_Method = call.Method });
        internal void KeepPersistentCalls(UnityEventBase<TAction> original) => m_PersistentCalls = new List<PersistentCall>(original.m_PersistentCalls);

        // The persistent calls first (none to a destroyed object), then the listeners; a listener removed while the event
        // runs is still called this time, as in Unity.
        protected List<TAction> Listeners() => m_PersistentCalls.Where(c => c.m_Target != null)
            .Select(c => (TAction)c.m_Method.CreateDelegate(typeof(TAction), c.m_Target)).Concat(listeners).ToList();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (var l in Listeners()) l();
        }
    }

    /// <summary>A persistent call: a method of a Unity object.</summary>
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        internal System.Reflection.MethodInfo m_Method;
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
