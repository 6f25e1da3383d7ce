// Stand-in for PlayMaker's Fsm: a working finite state machine. States hold actions and transitions (event ->
// state), plus global transitions; Start enters the start state; Event follows the active state's transition
// for the event, else the global one: the current state exits (OnExit of its actions), the target enters (Init
// then OnEnter of each action in order) and, once all its actions have finished, FINISHED is sent. Update,
// FixedUpdate and LateUpdate (called by PlayMakerFSM) update the active state's unfinished actions.
// It also has a builder for the host (AddState, AddTransition, AddGlobalTransition, StartState) and Clone,
// which PlayMakerFSM uses so that an instantiated copy gets its own FSM.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class Fsm
    {
        readonly List<FsmState> stateList = new List<FsmState>();
        readonly List<FsmTransition> globalTransitionList = new List<FsmTransition>();
        int version;        // bumped on every state change: a running loop over the old state's actions stops
        int depth;          // nesting of state changes made from inside enter/update (FINISHED chains)
        bool exiting;       // events sent from OnExit are ignored
        bool finishedSent;  // FINISHED already sent for the current visit of the active state
        MonoBehaviour owner;

        public Fsm() { }

        public string Name { get; set; } = "FSM";
        public string Description { get; set; } = string.Empty;

        /// <summary>The component that runs this FSM (a PlayMakerFSM).</summary>
        public MonoBehaviour Owner { get => owner; set => owner = value; }
        public PlayMakerFSM FsmComponent => owner as PlayMakerFSM;
        public GameObject GameObject => owner != null ? owner.gameObject : null;
        public string GameObjectName => GameObject != null ? GameObject.name : string.Empty;
        public string OwnerName => owner != null ? owner.name : string.Empty;

        public FsmVariables Variables { get; set; } = new FsmVariables();

        public FsmState[] States
        {
            get => stateList.ToArray();
            set
            {
                stateList.Clear();
                if (value == null) return;
                foreach (var s in value) AdoptState(s);
            }
        }

        public FsmTransition[] GlobalTransitions
        {
            get => globalTransitionList.ToArray();
            set
            {
                globalTransitionList.Clear();
                if (value != null) globalTransitionList.AddRange(value);
            }
        }

        /// <summary>The events this FSM has transitions for.</summary>
        public FsmEvent[] Events => stateList.SelectMany(s => s.transitionList).Concat(globalTransitionList)
            .Where(t => !FsmEvent.IsNullOrEmpty(t.FsmEvent)).GroupBy(t => t.EventName).Select(g => g.First().FsmEvent).ToArray();

        /// <summary>The name of the state the FSM starts in (the first state added, unless set).</summary>
        public string StartState { get; set; } = string.Empty;

        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState != null ? ActiveState.Name : string.Empty;
        public FsmState PreviousActiveState { get; private set; }
        public FsmTransition LastTransition { get; private set; }

        public bool Initialized { get; private set; }
        public bool Started { get; private set; }
        public bool Active => Started && ActiveState != null;
        internal bool EverStarted { get; private set; }

        /// <summary>Stop when the owner is disabled and start again from the start state when it is enabled.</summary>
        public bool RestartOnEnable { get; set; } = true;
        public bool HandleFixedUpdate { get; set; }
        public bool HandleLateUpdate { get; set; }
        /// <summary>How many state changes may chain inside one another (e.g. FINISHED loops) before the FSM gives up.</summary>
        public int MaxLoopCount { get; set; } = 1000;

        // ---- Host builder (not PlayMaker's API) ----

        /// <summary>Adds a state with these actions (run in this order). The first state added is the start state
        /// unless StartState is set.</summary>
        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A state needs a name.");
            if (GetState(name) != null) throw new ArgumentException("FSM '" + Name + "' already has a state named '" + name + "'.");
            var state = new FsmState(this) { Name = name };
            stateList.Add(state);
            if (string.IsNullOrEmpty(StartState)) StartState = name;
            foreach (var a in actions ?? new FsmStateAction[0]) state.AddAction(a);
            return state;
        }

        /// <summary>Adds the transition taken from state fromState on event eventName to state toState.</summary>
        public FsmTransition AddTransition(string fromState, string eventName, string toState)
        {
            var state = GetState(fromState) ?? throw new ArgumentException("FSM '" + Name + "' has no state named '" + fromState + "'.");
            return state.AddTransition(eventName, toState);
        }

        /// <summary>Adds a global transition: event eventName, from whatever state has no transition of its own for it, goes to toState.</summary>
        public FsmTransition AddGlobalTransition(string eventName, string toState)
        {
            if (string.IsNullOrEmpty(eventName)) throw new ArgumentException("A transition needs an event name.");
            globalTransitionList.RemoveAll(t => t.EventName == eventName);
            var transition = new FsmTransition { FsmEvent = FsmEvent.GetFsmEvent(eventName), ToState = toState };
            globalTransitionList.Add(transition);
            return transition;
        }

        // ---- Queries ----

        public FsmState GetState(string stateName) => stateList.FirstOrDefault(s => s.Name == stateName);
        public bool HasState(string stateName) => GetState(stateName) != null;
        public bool HasEvent(string eventName) => Events.Any(e => e.Name == eventName);
        public FsmTransition GetGlobalTransition(string eventName) => globalTransitionList.FirstOrDefault(t => t.EventName == eventName);

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject?.Value;
        }

        // ---- Running ----

        /// <summary>Binds the FSM to its owner and prepares every action (Init, variable binding, OnPreprocess, Awake).</summary>
        public void Init(MonoBehaviour component)
        {
            if (!ReferenceEquals(component, null)) owner = component;
            if (Initialized) return;
            Initialized = true;
            foreach (var s in stateList.ToList())
            {
                s.Fsm = this;
                foreach (var a in s.actionList.ToList()) PrepareAction(s, a);
            }

            foreach (var s in stateList.ToList())
            {
                foreach (var a in s.actionList.ToList()) Call(a, x => x.Awake(), "Awake");
            }
        }

        /// <summary>Starts the FSM in its start state (nothing if it is already started).</summary>
        public void Start()
        {
            if (Started) return;
            if (!Initialized) Init(owner);
            Started = true;
            EverStarted = true;
            LastTransition = null;
            var start = GetState(StartState) ?? stateList.FirstOrDefault();
            if (start != null) SwitchState(start);
        }

        /// <summary>Leaves the active state (OnExit of its actions) and stops.</summary>
        public void Stop()
        {
            if (!Started) return;
            var state = ActiveState;
            version++;
            if (state != null) ExitState(state);
            PreviousActiveState = state;
            ActiveState = null;
            Started = false;
        }

        /// <summary>Goes to the named state directly (no transition needed).</summary>
        public void SetState(string stateName)
        {
            var state = GetState(stateName);
            if (state == null)
            {
                Debug.LogError(Context() + "SetState: no state named '" + stateName + "'.");
                return;
            }

            if (!Initialized) Init(owner);
            Started = true;
            EverStarted = true;
            LastTransition = null;
            SwitchState(state);
        }

        public void Event(string fsmEventName)
        {
            if (!string.IsNullOrEmpty(fsmEventName)) Event(FsmEvent.GetFsmEvent(fsmEventName));
        }

        /// <summary>Follows the active state's transition for the event, else the global one. An FSM that has not
        /// started yet (and whose owner is active) is started first.</summary>
        public void Event(FsmEvent fsmEvent)
        {
            if (FsmEvent.IsNullOrEmpty(fsmEvent) || exiting) return;
            if (!Started)
            {
                if (!OwnerActive()) return;
                Start();
            }

            var transition = ActiveState?.GetTransition(fsmEvent.Name) ?? GetGlobalTransition(fsmEvent.Name);
            if (transition == null) return;
            var target = GetState(transition.ToState);
            if (target == null)
            {
                Debug.LogError(Context() + "transition " + transition + " goes to no state.");
                return;
            }

            LastTransition = transition;
            SwitchState(target);
        }

        public void Event(FsmEventTarget eventTarget, string fsmEventName)
        {
            if (!string.IsNullOrEmpty(fsmEventName)) Event(eventTarget, FsmEvent.GetFsmEvent(fsmEventName));
        }

        /// <summary>Sends the event where the target says: this FSM, the FSMs on a GameObject (and its children),
        /// the named FSM on a GameObject, a given FSM component, or every FSM. There are no sub-FSMs here.</summary>
        public void Event(FsmEventTarget eventTarget, FsmEvent fsmEvent)
        {
            if (FsmEvent.IsNullOrEmpty(fsmEvent)) return;
            if (eventTarget == null)
            {
                Event(fsmEvent);
                return;
            }

            switch (eventTarget.target)
            {
                case FsmEventTarget.EventTarget.Self:
                    Event(fsmEvent);
                    break;
                case FsmEventTarget.EventTarget.GameObject:
                    foreach (var fsm in FsmsOn(GetOwnerDefaultTarget(eventTarget.gameObject), eventTarget.sendToChildren?.Value ?? false)) fsm.Fsm.Event(fsmEvent);
                    break;
                case FsmEventTarget.EventTarget.GameObjectFSM:
                    string fsmName = eventTarget.fsmName?.Value ?? string.Empty;
                    foreach (var fsm in FsmsOn(GetOwnerDefaultTarget(eventTarget.gameObject), eventTarget.sendToChildren?.Value ?? false))
                    {
                        if (fsm.FsmName == fsmName) fsm.Fsm.Event(fsmEvent);
                    }

                    break;
                case FsmEventTarget.EventTarget.FSMComponent:
                    if (eventTarget.fsmComponent != null) eventTarget.fsmComponent.Fsm.Event(fsmEvent);
                    break;
                case FsmEventTarget.EventTarget.BroadcastAll:
                    bool excludeSelf = eventTarget.excludeSelf?.Value ?? false;
                    foreach (var fsm in PlayMakerFSM.FsmList.ToList())
                    {
                        if (excludeSelf && fsm.Fsm == this) continue;
                        fsm.Fsm.Event(fsmEvent);
                    }

                    break;
                default:
                    // HostFSM / SubFSMs: this stand-in has no sub-FSMs, so there is nobody to send to.
                    break;
            }
        }

        static IEnumerable<PlayMakerFSM> FsmsOn(GameObject go, bool children)
        {
            if (go == null) return Enumerable.Empty<PlayMakerFSM>();
            return children ? go.GetComponentsInChildren<PlayMakerFSM>() : go.GetComponents<PlayMakerFSM>();
        }

        public void Update() => UpdateActions(a => a.OnUpdate(), "OnUpdate");
        public void FixedUpdate() => UpdateActions(a => a.OnFixedUpdate(), "OnFixedUpdate");
        public void LateUpdate() => UpdateActions(a => a.OnLateUpdate(), "OnLateUpdate");

        void UpdateActions(Action<FsmStateAction> update, string what)
        {
            if (!Started || ActiveState == null) return;
            var state = ActiveState;
            int v = version;
            foreach (var a in state.actionList.ToArray())
            {
                if (!a.Enabled || !a.Entered || a.Finished) continue;
                Call(a, update, what);
                if (v != version) return;
            }

            CheckFinished(v);
        }

        void SwitchState(FsmState to)
        {
            if (depth >= MaxLoopCount)
            {
                Debug.LogError(Context() + "Loop count exceeded maximum: " + MaxLoopCount + " (going from '" + ActiveStateName + "' to '" + to.Name + "'); the FSM stays where it is.");
                return;
            }

            depth++;
            try
            {
                var from = ActiveState;
                version++;
                if (from != null) ExitState(from);
                PreviousActiveState = from;
                ActiveState = to;
                EnterState(to);
            }
            finally
            {
                depth--;
            }
        }

        void ExitState(FsmState state)
        {
            exiting = true;
            try
            {
                foreach (var a in state.actionList.ToArray())
                {
                    if (!a.Entered) continue;
                    a.Entered = false;
                    Call(a, x => x.OnExit(), "OnExit");
                    a.StopCoroutines();
                }
            }
            finally
            {
                exiting = false;
            }
        }

        void EnterState(FsmState state)
        {
            int v = ++version;
            finishedSent = false;
            state.Enter();
            foreach (var a in state.actionList.ToArray())
            {
                if (!a.Enabled) continue;
                a.Init(state);
                a.Entered = true;
                Call(a, x => x.OnEnter(), "OnEnter");
                if (v != version) return;
            }

            CheckFinished(v);
        }

        // Sends FINISHED once per visit, when every enabled action of the active state has finished.
        void CheckFinished(int v)
        {
            if (v != version || finishedSent || ActiveState == null || !ActiveState.Finished) return;
            finishedSent = true;
            Event(FsmEvent.Finished);
        }

        bool OwnerActive() => ReferenceEquals(owner, null) || (owner && owner.isActiveAndEnabled);

        void Call(FsmStateAction action, Action<FsmStateAction> call, string what)
        {
            try
            {
                call(action);
            }
            catch (Exception e)
            {
                Debug.LogError(Context() + (action.State != null ? action.State.Name + " : " : string.Empty) + action.Name + "." + what + ": " + e);
            }
        }

        string Context() => (OwnerName.Length > 0 ? OwnerName + " : " : string.Empty) + Name + " : ";

        // ---- Actions and their variable fields ----

        internal void ActionAdded(FsmState state, FsmStateAction action)
        {
            if (!Initialized) return;
            PrepareAction(state, action);
            Call(action, x => x.Awake(), "Awake");
        }

        void AdoptState(FsmState state)
        {
            state.Fsm = this;
            stateList.Add(state);
            foreach (var a in state.actionList) ActionAdded(state, a);
        }

        void PrepareAction(FsmState state, FsmStateAction action)
        {
            action.Init(state);
            BindVariables(action);
            Call(action, x => x.OnPreprocess(), "OnPreprocess");
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The fields PlayMaker would serialize: public ones and [SerializeField] ones, declared below FsmStateAction.
        static FieldInfo[] ActionFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(FsmStateAction); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            }

            return fieldCache[type] = list.ToArray();
        }

        // Fills empty variable fields, and makes a field naming an FSM variable share that variable (adding it to
        // the FSM's variables if there is none of that name yet, so every action naming it shares one instance).
        void BindVariables(FsmStateAction action)
        {
            foreach (var f in ActionFields(action.GetType()))
            {
                var value = f.GetValue(action);
                if (typeof(NamedVariable).IsAssignableFrom(f.FieldType))
                {
                    var variable = Bind((NamedVariable)value, f.FieldType, action, f.Name);
                    var objectType = f.GetCustomAttribute<ObjectTypeAttribute>()?.ObjectType;
                    if (variable != null && objectType != null && (variable.ObjectType == null || variable.ObjectType == typeof(UnityEngine.Object))) variable.ObjectType = objectType;
                    f.SetValue(action, variable);
                }
                else if (f.FieldType.IsArray && typeof(NamedVariable).IsAssignableFrom(f.FieldType.GetElementType()) && value is Array array)
                {
                    for (int i = 0; i < array.Length; i++) array.SetValue(Bind((NamedVariable)array.GetValue(i), f.FieldType.GetElementType(), action, f.Name), i);
                }
                else if (f.FieldType == typeof(FsmEventTarget))
                {
                    var target = (FsmEventTarget)value ?? new FsmEventTarget();
                    target.excludeSelf = (FsmBool)Bind(target.excludeSelf, typeof(FsmBool), action, f.Name);
                    target.gameObject = BindOwnerDefault(target.gameObject, action, f.Name);
                    target.fsmName = (FsmString)Bind(target.fsmName, typeof(FsmString), action, f.Name);
                    target.sendToChildren = (FsmBool)Bind(target.sendToChildren, typeof(FsmBool), action, f.Name);
                    f.SetValue(action, target);
                }
                else if (f.FieldType == typeof(FsmOwnerDefault))
                {
                    f.SetValue(action, BindOwnerDefault((FsmOwnerDefault)value, action, f.Name));
                }
            }
        }

        FsmOwnerDefault BindOwnerDefault(FsmOwnerDefault ownerDefault, FsmStateAction action, string field)
        {
            ownerDefault = ownerDefault ?? new FsmOwnerDefault();
            ownerDefault.GameObject = (FsmGameObject)Bind(ownerDefault.GameObject, typeof(FsmGameObject), action, field);
            return ownerDefault;
        }

        NamedVariable Bind(NamedVariable variable, Type type, FsmStateAction action, string field)
        {
            if (variable == null) return type.IsAbstract ? null : (NamedVariable)Activator.CreateInstance(type);
            if (!variable.UseVariable || string.IsNullOrEmpty(variable.Name)) return variable;
            var found = Variables.FindVariable(variable.Name);
            if (found == null) return Variables.Add(variable);
            if (type.IsInstanceOfType(found)) return found;
            Debug.LogWarning(Context() + action.Name + "." + field + ": variable '" + variable.Name + "' is a " + found.GetType().Name + ", not a " + type.Name + ".");
            return variable;
        }

        // ---- Copying ----

        /// <summary>A fresh, unstarted copy with its own states, actions and variables (an action field that shared
        /// a variable shares the copy's variable).</summary>
        public Fsm Clone()
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = new Fsm
            {
                Name = Name,
                Description = Description,
                StartState = StartState,
                RestartOnEnable = RestartOnEnable,
                HandleFixedUpdate = HandleFixedUpdate,
                HandleLateUpdate = HandleLateUpdate,
                MaxLoopCount = MaxLoopCount,
                Variables = Variables.Clone(map),
            };

            NamedVariable CloneVariable(NamedVariable v)
            {
                if (v == null) return null;
                if (map.TryGetValue(v, out var mapped)) return (NamedVariable)mapped;
                var c = v.Clone();
                map[v] = c;
                return c;
            }

            copy.globalTransitionList.AddRange(globalTransitionList.Select(t => new FsmTransition(t)));
            foreach (var s in stateList)
            {
                var cs = new FsmState(s) { Fsm = copy };
                copy.stateList.Add(cs);
                foreach (var a in s.actionList)
                {
                    var ca = a.CloneAction();
                    foreach (var f in ActionFields(ca.GetType()))
                    {
                        switch (f.GetValue(ca))
                        {
                            case NamedVariable v:
                                f.SetValue(ca, CloneVariable(v));
                                break;
                            case NamedVariable[] arr:
                                var newArr = (NamedVariable[])arr.Clone();
                                for (int i = 0; i < newArr.Length; i++) newArr[i] = CloneVariable(newArr[i]);
                                f.SetValue(ca, newArr);
                                break;
                            case FsmEventTarget target:
                                f.SetValue(ca, target.Clone(CloneVariable));
                                break;
                            case FsmOwnerDefault ownerDefault:
                                f.SetValue(ca, ownerDefault.Clone(CloneVariable));
                                break;
                        }
                    }

                    ca.State = cs;
                    ca.Fsm = copy;
                    cs.actionList.Add(ca);
                }
            }

            return copy;
        }

        public override string ToString() => Context() + (ActiveState != null ? ActiveState.Name : "(not started)");
    }
}
