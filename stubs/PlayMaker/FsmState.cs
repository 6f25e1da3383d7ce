// Stand-in for PlayMaker's FsmState and FsmTransition: a named state holding its actions in order and its
// transitions (event name -> target state name); the owning Fsm enters, updates and exits it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HutongGames.PlayMaker
{
    public class FsmTransition
    {
        public FsmTransition() { }

        public FsmTransition(FsmTransition source)
        {
            FsmEvent = source.FsmEvent;
            ToState = source.ToState;
        }

        public FsmEvent FsmEvent { get; set; }
        /// <summary>The name of the state this transition goes to.</summary>
        public string ToState { get; set; } = string.Empty;
        public string EventName => FsmEvent?.Name ?? string.Empty;

        public override string ToString() => EventName + " -> " + ToState;
    }

    public class FsmState
    {
        internal readonly List<FsmStateAction> actionList = new List<FsmStateAction>();
        internal readonly List<FsmTransition> transitionList = new List<FsmTransition>();

        public FsmState(Fsm fsm) { Fsm = fsm; }

        public FsmState(FsmState source)
        {
            Name = source.Name;
            Description = source.Description;
            transitionList.AddRange(source.transitionList.Select(t => new FsmTransition(t)));
        }

        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public Fsm Fsm { get; set; }

        public FsmStateAction[] Actions
        {
            get => actionList.ToArray();
            set
            {
                actionList.Clear();
                if (value != null) foreach (var a in value) AddAction(a);
            }
        }

        public FsmTransition[] Transitions
        {
            get => transitionList.ToArray();
            set
            {
                transitionList.Clear();
                if (value != null) transitionList.AddRange(value);
            }
        }

        /// <summary>True while this is the active state of its FSM.</summary>
        public bool Active => Fsm != null && Fsm.ActiveState == this;

        /// <summary>True when every enabled action of the state has finished (so FINISHED is due).</summary>
        public bool Finished => actionList.All(a => !a.Enabled || a.Finished);

        /// <summary>Seconds since the state was entered.</summary>
        public float StateTime => UnityEngine.Time.time - EnterTime;
        internal float EnterTime { get; set; }

        // Host API (not PlayMaker's): appends an action, bound to this state.
        public FsmState AddAction(FsmStateAction action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            actionList.Add(action);
            action.State = this;
            action.Fsm = Fsm;
            Fsm?.ActionAdded(this, action);
            return this;
        }

        // Host API (not PlayMaker's): adds (or replaces) the transition taken on that event.
        public FsmTransition AddTransition(string eventName, string toState)
        {
            if (string.IsNullOrEmpty(eventName)) throw new ArgumentException("A transition needs an event name.");
            transitionList.RemoveAll(t => t.EventName == eventName);
            var transition = new FsmTransition { FsmEvent = FsmEvent.GetFsmEvent(eventName), ToState = toState };
            transitionList.Add(transition);
            return transition;
        }

        public FsmTransition GetTransition(string eventName) => transitionList.FirstOrDefault(t => t.EventName == eventName);

        internal void Enter()
        {
            EnterTime = UnityEngine.Time.time;
            foreach (var a in actionList)
            {
                a.Finished = false;
                a.Entered = false;
            }
        }

        public override string ToString() => Name;
    }
}
