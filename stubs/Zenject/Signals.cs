// Stand-in for Zenject 5's signals (class FooSignal : Signal<FooSignal[, TParam]>): bound once per container
// (DeclareSignal or Bind<..>().AsSingle()), injected, Fire(..) calls every handler added with Listen and not yet removed with Unlisten.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public interface ISignal
    {
    }

    public abstract class SignalBase : ISignal
    {
        public int NumListeners => ListenerCount;

        protected abstract int ListenerCount { get; }
    }

    public class Signal<TDerived> : SignalBase
    {
        readonly List<Action> listeners = new List<Action>();

        protected override int ListenerCount => listeners.Count;

        public void Listen(Action listener)
        {
            if (listener != null && !listeners.Contains(listener)) listeners.Add(listener);
        }

        public void Unlisten(Action listener) => listeners.Remove(listener);

        public void Fire()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }

    public class Signal<TDerived, TParam1> : SignalBase
    {
        readonly List<Action<TParam1>> listeners = new List<Action<TParam1>>();

        protected override int ListenerCount => listeners.Count;

        public void Listen(Action<TParam1> listener)
        {
            if (listener != null && !listeners.Contains(listener)) listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1> listener) => listeners.Remove(listener);

        public void Fire(TParam1 p1)
        {
            foreach (var l in listeners.ToArray()) l(p1);
        }
    }
}
