// Stand-in for MEC's (More Effective Coroutines, namespace MovementEffects) Timing: a MonoBehaviour that runs
// IEnumerator<float> coroutines. A yielded float is the LocalTime (Time.time) at which the coroutine goes on; a
// coroutine is stepped at most once a frame (once a fixed step) by its Timing's Update (or FixedUpdate/LateUpdate),
// so yielding 0 or the current time means "next frame". WaitUntilDone yields float.NaN, which holds the coroutine
// until the other one has finished. Timing.Instance is the shared one, on a GameObject named "Movement Effects".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public class Timing : MonoBehaviour
    {
        class Process
        {
            public IEnumerator<float> Routine;
            public Segment Segment;
            public float ResumeTime;
            public IEnumerator<float> WaitingFor;
            public int LastFrame = -1;
            public bool Done;
        }

        static Timing instance;

        static IEnumerator<float> pendingWait;

        readonly List<Process> processes = new List<Process>();

        /// <summary>The shared Timing, made on first use.</summary>
        public static Timing Instance
        {
            get
            {
                if (instance == null)
                {
                    var home = GameObject.Find("Movement Effects");
                    if (home == null)
                    {
                        home = new GameObject("Movement Effects");
                    }

                    var timing = home.GetComponent<Timing>();
                    instance = timing != null ? timing : home.AddComponent<Timing>();
                }

                return instance;
            }
        }

        /// <summary>The time coroutines are measured against: Time.time (Time.fixedTime during a fixed step).</summary>
        public static float LocalTime => Time.inFixedTimeStep ? Time.fixedTime : Time.time;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        void OnDestroy()
        {
            foreach (var p in processes)
            {
                p.Done = true;
            }

            processes.Clear();
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }

        void Update() => Step(Segment.Update);

        void FixedUpdate() => Step(Segment.FixedUpdate);

        void LateUpdate() => Step(Segment.LateUpdate);

        /// <summary>Runs a coroutine on this Timing: its first step runs now; returns the coroutine (its handle).</summary>
        public IEnumerator<float> RunCoroutineOnInstance(IEnumerator<float> coroutine, Segment timing)
        {
            if (coroutine == null)
            {
                return null;
            }

            var process = new Process { Routine = coroutine, Segment = timing };
            processes.Add(process);
            Advance(process);
            return coroutine;
        }

        /// <summary>Stops a coroutine run on this Timing; tells whether it was running.</summary>
        public bool KillCoroutineOnInstance(IEnumerator<float> coroutine)
        {
            bool found = false;
            foreach (var p in processes.ToArray())
            {
                if (ReferenceEquals(p.Routine, coroutine) && !p.Done)
                {
                    p.Done = true;
                    processes.Remove(p);
                    found = true;
                }
            }

            return found;
        }

        /// <summary>The value to yield to wait the given seconds.</summary>
        public static float WaitForSeconds(float waitTime)
        {
            if (float.IsNaN(waitTime))
            {
                waitTime = 0f;
            }

            return LocalTime + waitTime;
        }

        /// <summary>
        /// The value to yield to wait until another coroutine (run on any Timing) has finished: float.NaN, which
        /// holds the yielding coroutine; 0 (next frame) when that coroutine is not running.
        /// </summary>
        public static float WaitUntilDone(IEnumerator<float> otherCoroutine)
        {
            if (otherCoroutine == null || !IsRunningAnywhere(otherCoroutine))
            {
                return 0f;
            }

            pendingWait = otherCoroutine;
            return float.NaN;
        }

        /// <summary>Calls the action after the given seconds (on the shared Timing).</summary>
        public static void CallDelayed(float delay, Action action)
        {
            if (action == null)
            {
                return;
            }

            Instance.RunCoroutineOnInstance(DelayedCall(delay, action), Segment.Update);
        }

        static IEnumerator<float> DelayedCall(float delay, Action action)
        {
            yield return WaitForSeconds(delay);
            action();
        }

        static bool IsRunningAnywhere(IEnumerator<float> coroutine)
        {
            foreach (var t in FindObjectsOfType<Timing>(true))
            {
                foreach (var p in t.processes)
                {
                    if (ReferenceEquals(p.Routine, coroutine) && !p.Done)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        void Step(Segment segment)
        {
            float now = LocalTime;
            foreach (var p in processes.ToArray())
            {
                if (p.Done || p.Segment != segment || (segment != Segment.FixedUpdate && p.LastFrame == Time.frameCount))
                {
                    continue;
                }

                if (p.WaitingFor != null)
                {
                    if (IsRunningAnywhere(p.WaitingFor))
                    {
                        continue;
                    }

                    p.WaitingFor = null;
                }
                else if (now < p.ResumeTime)
                {
                    continue;
                }

                Advance(p);
            }
        }

        void Advance(Process p)
        {
            bool more;
            p.LastFrame = Time.frameCount;
            pendingWait = null;
            try
            {
                more = p.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }

            if (p.Done)
            {
                return;
            }

            if (!more)
            {
                p.Done = true;
                processes.Remove(p);
                return;
            }

            float next = p.Routine.Current;
            if (float.IsNaN(next))
            {
                p.WaitingFor = pendingWait;
                p.ResumeTime = 0f;
            }
            else
            {
                p.ResumeTime = next;
            }

            pendingWait = null;
        }
    }
}
