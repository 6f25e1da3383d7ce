// Stand-in for PlayMaker's FsmStateAction: the base of every action. The Fsm calls Awake once, then, each time
// the action's state is entered, Init and OnEnter; OnUpdate/OnFixedUpdate/OnLateUpdate every frame until the
// action calls Finish(); OnExit when the state is left (which also stops the coroutines the action started).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        string name;
        List<Coroutine> coroutines = new List<Coroutine>();

        protected FsmStateAction() { }

        /// <summary>The action's name (its type name unless set).</summary>
        public string Name { get => name ?? GetType().Name; set => name = value; }
        public Fsm Fsm { get; set; }
        /// <summary>The GameObject that owns the FSM.</summary>
        public GameObject Owner => Fsm?.GameObject;
        public FsmState State { get; set; }
        public bool Enabled { get; set; } = true;
        public bool IsOpen { get; set; } = true;
        /// <summary>True once the action called Finish() in the current visit of its state.</summary>
        public bool Finished { get; set; }
        /// <summary>True once OnEnter ran in the current visit of its state (until OnExit).</summary>
        public bool Entered { get; set; }
        /// <summary>True while the action's state is active and the action hasn't finished.</summary>
        public bool Active => Entered && !Finished && State != null && State.Active;
        public string DisplayName => Name;

        public virtual void Init(FsmState state)
        {
            State = state;
            Fsm = state?.Fsm;
        }

        public virtual void Reset() { }
        public virtual void OnPreprocess() { }
        public virtual void Awake() { }
        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual void OnUpdate() { }
        public virtual void OnFixedUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnGUI() { }
        public virtual string ErrorCheck() => string.Empty;
        public virtual string AutoName() => null;

        /// <summary>Marks the action finished: it gets no more updates; when all of its state's actions have
        /// finished, the FSM sends FINISHED (at the end of OnEnter, or after the next update).</summary>
        public void Finish()
        {
            Finished = true;
        }

        /// <summary>Runs a coroutine on the FSM's owner; it is stopped when the state exits.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var owner = Fsm?.Owner;
            if (owner == null)
            {
                Debug.LogError(Name + ": StartCoroutine needs an FSM owned by a MonoBehaviour.");
                return null;
            }

            var c = owner.StartCoroutine(routine);
            coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            coroutines.Remove(routine);
            Fsm?.Owner?.StopCoroutine(routine);
        }

        internal void StopCoroutines()
        {
            foreach (var c in coroutines) Fsm?.Owner?.StopCoroutine(c);
            coroutines.Clear();
        }

        // A copy with the runtime state cleared; the Fsm rebinds its variable fields.
        internal FsmStateAction CloneAction()
        {
            var copy = (FsmStateAction)MemberwiseClone();
            copy.coroutines = new List<Coroutine>();
            copy.Fsm = null;
            copy.State = null;
            copy.Finished = false;
            copy.Entered = false;
            return copy;
        }

        public override string ToString() => Name;
    }
}
