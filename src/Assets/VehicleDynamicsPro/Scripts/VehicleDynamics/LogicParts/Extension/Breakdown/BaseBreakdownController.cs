using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// Base of the breakdown controller component of a vehicle root: keeps the state of each breakdown, toggles and
    /// repairs them and tells the subscribers. Each vehicle kind applies a breakdown to its parts in ApplyBreakdown.
    /// </summary>
    public abstract class BaseBreakdownController : MonoBehaviour, IBreakdownController
    {
        private readonly Dictionary<Id, Breakdown> breakdowns = new Dictionary<Id, Breakdown>();

        public event Action<Breakdown> OnBrokendown;

        public event Action<Breakdown> OnRepaired;

        public event Action<Breakdown> OnToggled;

        public event Action OnRepairedAll;

        public virtual void Init()
        {
            breakdowns.Clear();
            foreach (Id id in Enum.GetValues(typeof(Id)))
            {
                breakdowns[id] = new Breakdown(id, false);
            }
        }

        public bool IsBrokenDown(Id id)
        {
            Breakdown breakdown;
            return breakdowns.TryGetValue(id, out breakdown) && breakdown.IsBrokenDown;
        }

        public void Toogle(Id id)
        {
            Breakdown breakdown;
            if (!breakdowns.TryGetValue(id, out breakdown))
            {
                breakdown = new Breakdown(id, false);
                breakdowns[id] = breakdown;
            }

            breakdown.IsBrokenDown = !breakdown.IsBrokenDown;
            ApplyBreakdown(breakdown);

            if (breakdown.IsBrokenDown)
            {
                if (OnBrokendown != null) OnBrokendown(breakdown);
            }
            else if (OnRepaired != null)
            {
                OnRepaired(breakdown);
            }

            if (OnToggled != null) OnToggled(breakdown);
        }

        public void RepairAll()
        {
            foreach (var breakdown in breakdowns.Values)
            {
                if (!breakdown.IsBrokenDown) continue;

                breakdown.IsBrokenDown = false;
                ApplyBreakdown(breakdown);
                if (OnRepaired != null) OnRepaired(breakdown);
                if (OnToggled != null) OnToggled(breakdown);
            }

            if (OnRepairedAll != null) OnRepairedAll();
        }

        /// <summary>Makes the vehicle's parts follow the breakdown's new state.</summary>
        protected abstract void ApplyBreakdown(Breakdown breakdown);
    }
}
