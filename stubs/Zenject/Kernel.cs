// Stand-in for Zenject's IInitializable/ITickable/ILateTickable/IFixedTickable interfaces and its managers and kernel:
// the container records the singletons it resolves that implement them (and System.IDisposable); a context calls
// Initialize on them in binding order, and SceneKernel (a MonoBehaviour) calls Tick, LateTick, FixedTick and Dispose.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface ILateTickable
    {
        void LateTick();
    }

    public interface IFixedTickable
    {
        void FixedTick();
    }

    /// <summary>The lifecycle objects of one container tree (a context's container and its sub-containers), in binding order.</summary>
    internal sealed class Lifecycle
    {
        sealed class Entry
        {
            public object Target;
            public int Order;
            public bool Init, Tick, LateTick, FixedTick, Dispose, InitDone;
        }

        static readonly Type[] Interfaces = { typeof(IInitializable), typeof(ITickable), typeof(ILateTickable), typeof(IFixedTickable), typeof(IDisposable) };

        readonly List<Entry> entries = new List<Entry>();
        readonly Dictionary<object, Entry> byTarget = new Dictionary<object, Entry>(ReferenceEqualityComparer.Instance);
        List<Entry> sorted;

        public bool Initialized { get; private set; }
        public bool Disposed { get; private set; }

        public static bool IsLifecycleInterface(Type t) => Interfaces.Contains(t);

        /// <summary>Records an instance; only the interfaces in <paramref name="only"/> count when it is given.</summary>
        public void Register(object target, int order, ICollection<Type> only)
        {
            if (target == null || Disposed) return;
            bool Has(Type i) => i.IsInstanceOfType(target) && (only == null || only.Contains(i));
            bool init = Has(typeof(IInitializable)), tick = Has(typeof(ITickable)), late = Has(typeof(ILateTickable));
            bool fixedTick = Has(typeof(IFixedTickable)), dispose = Has(typeof(IDisposable));
            if (!(init || tick || late || fixedTick || dispose)) return;
            if (!byTarget.TryGetValue(target, out var e))
            {
                e = new Entry { Target = target, Order = order };
                byTarget[target] = e;
                entries.Add(e);
                sorted = null;
            }

            e.Init |= init;
            e.Tick |= tick;
            e.LateTick |= late;
            e.FixedTick |= fixedTick;
            e.Dispose |= dispose;
            // Resolved after the context initialized: initialize it now.
            if (Initialized && e.Init && !e.InitDone) RunInitialize(e);
        }

        List<Entry> Sorted() => sorted ?? (sorted = entries.OrderBy(e => e.Order).ToList());

        static bool Alive(object o) => !(o is UnityEngine.Object u) || u != null;

        void RunInitialize(Entry e)
        {
            e.InitDone = true;
            try
            {
                ((IInitializable)e.Target).Initialize();
            }
            catch (Exception ex)
            {
                throw new ZenjectException("Error occurred while initializing IInitializable with type '" + ZenTypeInfo.Name(e.Target.GetType()) + "': " + ex.Message, ex);
            }
        }

        public void Initialize()
        {
            if (Initialized) return;
            Initialized = true;
            foreach (var e in Sorted())
            {
                if (e.Init && !e.InitDone && Alive(e.Target)) RunInitialize(e);
            }
        }

        void Each(Func<Entry, bool> pick, Action<object> call)
        {
            if (!Initialized || Disposed) return;
            foreach (var e in Sorted())
            {
                if (!pick(e) || !Alive(e.Target)) continue;
                try
                {
                    call(e.Target);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        public void Tick() => Each(e => e.Tick, o => ((ITickable)o).Tick());
        public void LateTick() => Each(e => e.LateTick, o => ((ILateTickable)o).LateTick());
        public void FixedTick() => Each(e => e.FixedTick, o => ((IFixedTickable)o).FixedTick());

        /// <summary>Disposes in reverse binding order; no ticks after this.</summary>
        public void Dispose()
        {
            if (Disposed) return;
            var list = Sorted();
            Disposed = true;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!list[i].Dispose) continue;
                try
                {
                    ((IDisposable)list[i].Target).Dispose();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }

    /// <summary>Drives a context's lifecycle from the frame loop: Update -> Tick, FixedUpdate -> FixedTick, LateUpdate -> LateTick, OnDestroy -> Dispose.</summary>
    public class MonoKernel : MonoBehaviour
    {
        internal Lifecycle Lifecycle;

        public bool IsDestroyed => Lifecycle != null && Lifecycle.Disposed;

        public virtual void Update() => Lifecycle?.Tick();
        public virtual void FixedUpdate() => Lifecycle?.FixedTick();
        public virtual void LateUpdate() => Lifecycle?.LateTick();
        public virtual void OnDestroy() => Lifecycle?.Dispose();
    }

    /// <summary>The kernel a SceneContext adds to its GameObject.</summary>
    public class SceneKernel : MonoKernel
    {
    }
}
