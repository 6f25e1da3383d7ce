using System.Collections.Generic;

namespace VehicleDynamics
{
    /// <summary>
    /// A state of a <see cref="WrapperStateMachine{TValue, TInput}"/>: wraps a value and knows
    /// which state each input leads to.
    /// </summary>
    public class WrapperState<TValue, TInput>
    {
        private readonly Dictionary<TInput, WrapperState<TValue, TInput>> transitions = new Dictionary<TInput, WrapperState<TValue, TInput>>();

        public WrapperState(TValue value)
        {
            Value = value;
        }

        public TValue Value { get; private set; }

        public void AddTransition(TInput input, WrapperState<TValue, TInput> target)
        {
            transitions[input] = target;
        }

        /// <summary>The state the input leads to, or null if this state has no transition for it.</summary>
        public WrapperState<TValue, TInput> GetNextState(TInput input)
        {
            WrapperState<TValue, TInput> next;
            return transitions.TryGetValue(input, out next) ? next : null;
        }
    }
}
