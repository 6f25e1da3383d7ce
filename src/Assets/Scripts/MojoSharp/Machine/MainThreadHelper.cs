/*
 * Lets code on other threads hand work to Unity's main thread. Callers queue Actions, or Funcs
 * paired with a key. Each frame, Update runs every queued Action, then every queued Func, storing
 * each result under its key, and then refreshes the permanent Funcs, which publish Time.deltaTime
 * under DeltaTime. GetValue reads those stored results, so each value comes from the latest Update
 * that produced it; Awake must run before Execute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MojoSharp.Machine
{
    public class MainThreadHelper : MonoBehaviour
    {
        /// <summary>
        /// Key of the per-frame Time.deltaTime value read through GetValue; it is absent until the
        /// first Update.
        /// </summary>
        public const string DeltaTime = "DeltaTime";

        private Queue<Action> toMainThreadActions;
        private Queue<FuncWithKey> toMainThreadFuncs;
        /// <summary>
        /// Results are kept after being read, and a later Func with the same key overwrites the
        /// earlier value.
        /// </summary>
        private Dictionary<string, object> funcsReturnedValue;

        private List<FuncWithKey> permanentFuncs;
        
        /// <summary>
        /// Pairs a Func with the key its return value is stored under.
        /// </summary>
        private struct FuncWithKey
        {
            public Func<object> method { get; private set; }
            public readonly string key;
            public FuncWithKey(Func<object> method, string key)
            {
                this.method = method;
                this.key = key;
            }
        }
        public void Awake()
        {
            toMainThreadActions = new Queue<Action>();
            toMainThreadFuncs = new Queue<FuncWithKey>();
            funcsReturnedValue = new Dictionary<string, object>();
            permanentFuncs = new List<FuncWithKey>();
            permanentFuncs.Add(new FuncWithKey(() => Time.deltaTime, DeltaTime));
        }
        
        public void Execute(Action methodToExecute)
        {
            lock (toMainThreadActions)
            {
                toMainThreadActions.Enqueue(methodToExecute);
            }
        }
        
        public void Execute(Func<object> methodToExecute, string key)
        {
            toMainThreadFuncs.Enqueue(new FuncWithKey(methodToExecute, key));
        }

        public object GetValue(string key)
        {
            // Indexer lookup, so a key not yet produced by Update throws KeyNotFoundException.
            return funcsReturnedValue[key];
        }
        
        public void OnDestroy()
        {
            funcsReturnedValue?.Clear();
            funcsReturnedValue = null;
            
            toMainThreadFuncs?.Clear();
            toMainThreadFuncs = null;
            
            toMainThreadActions?.Clear();
            toMainThreadActions = null;
        }

        private void Update()
        {
            // Execute any function on the Main Thread
            while (true)
            {
                Action action;
                // The empty check and the dequeue share one lock, so an Execute from another
                // thread cannot interleave with them; the action runs outside the lock, and an
                // action queued during this loop runs in the same frame.
                lock (toMainThreadActions)
                {
                    if (toMainThreadActions.Count == 0)
                    {
                        break;
                    }
                    action = toMainThreadActions.Dequeue();
                }
                action.Invoke();
            }
            
            // Execute any method on the Main Thread and obtain the returned value
            while (toMainThreadFuncs.Count > 0)
            {
                var func = toMainThreadFuncs.Dequeue();
                funcsReturnedValue[func.key] = func.method.Invoke();
            }

            foreach (var permanentFunc in permanentFuncs)
            {
                funcsReturnedValue[permanentFunc.key] = permanentFunc.method.Invoke();
            }
        }
        
        public List<string> Log()
        {
            List<string> log = new List<string>();
            // The first entry is "Count: N", followed by one "key: value" line per stored result.
            log.Add(string.Format("Count: {0}", funcsReturnedValue.Count));
            foreach (var key in funcsReturnedValue.Keys)
            {
                log.Add(string.Format("{0}: {1}", key, funcsReturnedValue[key]));
            }
            return log;
        }

    }
}
