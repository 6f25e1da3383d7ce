using System.Collections.Generic;

namespace VehicleDynamics
{
    /// <summary>
    /// A small state machine whose states wrap values: subclasses build the states and their
    /// transitions, then each input moves the machine along the current state's transition
    /// (inputs without a transition are ignored).
    /// </summary>
    public abstract class WrapperStateMachine<TValue, TInput>
    {
        protected List<WrapperState<TValue, TInput>> states = new List<WrapperState<TValue, TInput>>();

        private WrapperState<TValue, TInput> currentState;

        protected WrapperStateMachine()
        {
            CreateStatesAndTransitions();
            SetInitialCurrentState();
        }

        public WrapperState<TValue, TInput> CurrentState
        {
            get { return currentState; }
        }

        public TValue CurrentValue
        {
            get { return currentState != null ? currentState.Value : default(TValue); }
        }

        /// <summary>Follows the current state's transition for the input; returns true if the state changed.</summary>
        public bool NextState(TInput input)
        {
            if (currentState == null)
            {
                return false;
            }

            WrapperState<TValue, TInput> next = currentState.GetNextState(input);
            if (next == null)
            {
                return false;
            }

            currentState = next;
            return true;
        }

        protected abstract void CreateStatesAndTransitions();

        protected abstract void SetInitialCurrentState();

        protected void AddState(WrapperState<TValue, TInput> state)
        {
            states.Add(state);
        }

        protected void SetCurrentState(WrapperState<TValue, TInput> state)
        {
            currentState = state;
        }
    }
}
