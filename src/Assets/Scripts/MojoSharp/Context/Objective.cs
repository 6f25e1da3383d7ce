/*
 * Counts progress toward a goal, starting at zero; Increase and Decrease move the count by one
 * with no bounds, so it can drop below zero or pass the goal.
 */
using MojoSharp.Machine;

namespace MojoSharp.Context
{
    public class Objective
    {
        public string Name { get; }
        public int GoalValue { get; private set; }
        public int CurrentValue { get; private set; }

        public Objective(string name, int goalValue)
        {
            Name = name;
            CurrentValue = 0;
            GoalValue = goalValue;
        }

        public void Increase()
        {
            CurrentValue++;
        }

        public void Decrease()
        {
            CurrentValue--;
        }

        public bool Accomplished()
        {
            return CurrentValue >= GoalValue;
        }

        public float AccomplishPercentage()
        {
            // Float division, so current 1 of goal 4 gives 25; a goal of 0 gives Infinity, or NaN
            // when current is also 0.
            return (float)CurrentValue / GoalValue * 100;
        }
        
        public override string ToString()
        {
            return string.Format("{0}: {1}/{2} ({3})", Name, CurrentValue, GoalValue, AccomplishPercentage());
        }

    }
}
