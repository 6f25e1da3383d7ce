// Stand-in for ZenFulcrum Embedded Browser's Promise<T>: a promise that runs its handlers when resolved
// (at once if it already is).
using System;
using System.Collections.Generic;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Promise<T> : IPromise<T>
    {
        private readonly List<Action<T>> handlers = new List<Action<T>>();
        private bool resolved;
        private T value;

        public static Promise<T> Resolved(T value)
        {
            var promise = new Promise<T>();
            promise.Resolve(value);
            return promise;
        }

        public void Resolve(T result)
        {
            if (resolved) return;
            resolved = true;
            value = result;
            foreach (var handler in handlers) handler(value);
            handlers.Clear();
        }

        public IPromise<T> Then(Action<T> onResolved)
        {
            if (onResolved == null) return this;
            if (resolved) onResolved(value);
            else handlers.Add(onResolved);
            return this;
        }
    }
}
