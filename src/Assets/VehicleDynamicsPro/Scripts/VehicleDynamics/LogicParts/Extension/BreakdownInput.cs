/*
 * Maps buttons to breakdown actions each Update: one button repairs everything, and each listed
 * element toggles its breakdown id when its button goes down.
 */
using System.Collections.Generic;
using VehicleDynamics.Breakdown;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class BreakdownInput : VehicleComponentInput<IBreakdownController>
    {
        public List<Element> breakdownList;
        [ActionIdProperty(typeof(RewiredActions))]
        public int repairAll = 198;

        [System.Serializable]
        public class Element
        {
            [ActionIdProperty(typeof(RewiredActions))]
            public int actionId;
            public Id breakdownId;
        }

        public override void Update()
        {
            // Repair runs before the toggles, so a toggle pressed in the same frame is applied
            // after the repair.
            if (IsButtonDown(repairAll))
            {
                component.RepairAll();
            }
            foreach (Element el in breakdownList)
            {
                if (IsButtonDown(el.actionId))
                {
                    component.Toogle(el.breakdownId);
                }
            }
        }
    }
}
