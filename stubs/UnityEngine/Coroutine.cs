// Stand-in for Unity's coroutines and yield instructions: a Coroutine steps its IEnumerator (and the nested
// ones it yields) each frame; WaitForSeconds and the other instructions say when it may go on.
using UnityEngine.StandIn;
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }
        internal IEnumerator Root { get; }
        internal object Waiting { get; set; }
        internal float ResumeTime { get; set; }
        internal bool Done { get; set; }

        internal bool Ready(bool fixedStep)
        {
            switch (Waiting)
            {
                case WaitForFixedUpdate _: return fixedStep;
                case WaitForEndOfFrame _: return false;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= ResumeTime;
                case WaitForSeconds _: return Time.time >= ResumeTime;
                case Coroutine c: return c.Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Done = true;
                    return;
                }

                if (!more)
                {
                    stack.Pop();
                    continue;
                }

                var current = top.Current;
                if (current is IEnumerator nested && !(current is Coroutine))
                {
                    stack.Push(nested);
                    continue;
                }

                Waiting = current;
                if (current is WaitForSecondsRealtime r) ResumeTime = Time.unscaledTime + r.waitTime;
                else if (current is WaitForSeconds w) ResumeTime = Time.time + w.Seconds;
                return;
            }

            Done = true;
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { Seconds = seconds; }
        internal float Seconds { get; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.unscaledTime + waitTime;
                if (Time.unscaledTime < until) return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone { get => done; internal set { done = value; if (value) completed?.Invoke(this); } }
        public float progress => done ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        event Action<AsyncOperation> completed;
        public event Action<AsyncOperation> completedEvent { add => completed += value; remove => completed -= value; }
    }
}
