// Stand-in for the Unity player loop (not a Unity API): keeps the scene's GameObjects, sends the MonoBehaviour
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) and runs coroutines,
// Invoke calls and delayed Destroy calls, one frame per Frame() call. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> enabledSent = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The length of one frame in seconds.</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Set while the host builds prefabs (assets): GameObjects made then stay dormant.</summary>
        public static bool BuildingAsset;

        /// <summary>Raised at the start of each frame, before its time advances.</summary>
        public static event Action FrameStarting;

        /// <summary>Raised at the end of each frame.</summary>
        public static event Action FrameEnded;

        internal static void Register(GameObject go) { objects.Add(go); Changed(); }
        internal static void Unregister(GameObject go) { objects.Remove(go); Changed(); }

        /// <summary>Counts the changes of what the scene holds: objects, their components, active and enabled states and
        /// parents (what Object.FindObjectsOfType answers from).</summary>
        internal static int SceneVersion { get; private set; }

        internal static void Changed() => SceneVersion++;
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !o.dormant).ToList();

        /// <summary>Destroys every scene object and resets time: a new, empty scene.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (!go.destroyed) go.DestroyNow();
            CullingGroup.DisposeAll();
            objects.Clear(); awoken.Clear(); enabledSent.Clear(); started.Clear(); coroutines.Clear(); destroyQueue.Clear(); invokes.Clear();
            Time.Reset();
            RenderTexture.active = null;
            Input.Reset();
            Application.ResetQuit();
            AssetBundle.UnloadAllAssetBundles(true);
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the frame limit is reached; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }

            return condition();
        }

        public static void Frame()
        {
            FrameStarting?.Invoke();
            Time.BeginFrame(FrameTime);
            foreach (var b in LiveBehaviours())
            {
                if (started.Add(b)) Send(b, "Start");
            }

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixedStep();
                foreach (var b in LiveBehaviours()) Send(b, "FixedUpdate");
                if (Physics.autoSimulation) Physics.Simulate(Time.fixedDeltaTime);
                StepCoroutines(c => c.Waiting is WaitForFixedUpdate);
            }

            Time.EndFixedSteps();
            foreach (var b in LiveBehaviours()) if (started.Contains(b)) Send(b, "Update");
            RunInvokes();
            StepCoroutines(c => c.Ready(false));
            foreach (var b in LiveBehaviours()) if (started.Contains(b)) Send(b, "LateUpdate");
            foreach (var camera in LiveCameras()) camera.Draw();
            IMGUIPass.Begin();
            foreach (var b in LiveBehaviours()) if (started.Contains(b)) Send(b, "OnGUI");
            IMGUIPass.End();
            StepCoroutines(c => c.Waiting is WaitForEndOfFrame);
            // What an OnDestroy destroys goes in the same pass.
            for (var due = Due(); due.Count > 0; due = Due())
            {
                foreach (var (obj, time) in due)
                {
                    destroyQueue.Remove((obj, time));
                    if (Object.IsAlive(obj)) obj.DestroyNow();
                }
            }

            FrameEnded?.Invoke();
        }

        static List<(Object obj, float time)> Due() => destroyQueue.Where(d => d.time <= Time.time).ToList();

        static List<Behaviour> LiveBehaviours() =>
            objects.Where(o => !o.destroyed && !o.dormant && o.activeInHierarchy).SelectMany(o => o.AllComponents()).OfType<Behaviour>()
                .Where(b => b.enabled && b is MonoBehaviour).ToList();

        static List<Camera> LiveCameras() =>
            objects.Where(o => !o.destroyed && !o.dormant && o.activeInHierarchy).SelectMany(o => o.AllComponents()).OfType<Camera>()
                .Where(c => c.enabled).OrderBy(c => c.depth).ToList();

        internal static HashSet<Behaviour> ActiveBehaviours(GameObject root) =>
            new HashSet<Behaviour>(root.GetComponentsInChildren<Behaviour>(true).Where(b => b.isActiveAndEnabled && !root.dormant));

        internal static void ActivationChanged(GameObject root, HashSet<Behaviour> before)
        {
            Changed();
            var all = root.GetComponentsInChildren<Behaviour>(true);
            foreach (var b in all)
            {
                if (b.go.activeInHierarchy && !awoken.Contains(b)) Awake(b);
            }

            // A particle system set to play on awake plays when its object comes alive in the scene.
            foreach (var particles in root.GetComponentsInChildren<ParticleSystem>(true))
            {
                if (particles.playOnAwake && particles.go.activeInHierarchy && !root.dormant) particles.Play();
            }

            foreach (var b in all)
            {
                bool now = b.isActiveAndEnabled;
                if (now && !before.Contains(b)) SendEnable(b);
                else if (!now && before.Contains(b)) SendDisable(b);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b) || !c.go.activeInHierarchy) return;
            Awake(b);
            if (b.enabled && !b.destroyed) SendEnable(b);
        }

        static void Awake(Behaviour b)
        {
            if (!awoken.Add(b)) return;
            Send(b, "Awake");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            Changed();
            if (b.go == null || !b.go.activeInHierarchy) return;
            if (!awoken.Contains(b)) Awake(b);
            if (b.enabled) SendEnable(b);
            else SendDisable(b);
        }

        static void SendEnable(Behaviour b)
        {
            if (enabledSent.Add(b)) Send(b, "OnEnable");
        }

        static void SendDisable(Behaviour b)
        {
            if (!enabledSent.Remove(b)) return;
            coroutines.RemoveAll(c => c.Owner == b);
            Send(b, "OnDisable");
        }

        internal static void ComponentDestroyed(Component c)
        {
            if (!(c is Behaviour b)) return;
            SendDisable(b);
            coroutines.RemoveAll(x => x.Owner == b);
            invokes.RemoveAll(x => x.Owner == b);
            if (awoken.Remove(b)) Send(b, "OnDestroy");
            started.Remove(b);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void Quit()
        {
            foreach (var b in LiveBehaviours()) Send(b, "OnApplicationQuit");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }

            return methods[(type, name)] = m;
        }

        internal static bool Invoke(object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }

            return true;
        }

        static void Send(Behaviour b, string message)
        {
            if (!b.destroyed) Invoke(b, message, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            if (!owner.isActiveAndEnabled && owner.go != null && !owner.go.dormant)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.Done = true;
                return c;
            }

            coroutines.Add(c);
            c.Step();
            if (c.Done) coroutines.Remove(c);
            return c;
        }

        static void StepCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.Done || !coroutines.Contains(c) || !ready(c)) continue;
                c.Waiting = null;
                c.Step();
                if (c.Done) coroutines.Remove(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine == null) return;
            routine.Done = true;
            coroutines.Remove(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.Owner == owner && c.Root == routine).ToList()) StopCoroutine(owner, c);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines.Where(c => c.Owner == owner && c.Root.GetType().Name.Contains("<" + methodName + ">")).ToList()) StopCoroutine(owner, c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.Owner == owner).ToList()) StopCoroutine(owner, c);
        }

        class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            invokes.Add(new InvokeCall { Owner = owner, Method = method, Time = Time.time + delay, Repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.Owner == owner && (method == null || i.Method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.Owner == owner && (method == null || i.Method == method));

        static void RunInvokes()
        {
            foreach (var call in invokes.Where(i => i.Time <= Time.time).ToList())
            {
                if (call.Repeat > 0f) call.Time += call.Repeat;
                else invokes.Remove(call);
                if (call.Owner.isActiveAndEnabled) Invoke(call.Owner, call.Method, null);
            }
        }
    }
}
