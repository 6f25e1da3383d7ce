using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The ramp on the bus: whether it is out, and its status for the dashboard (0 folded, 1 going down, 2 unfolded,
    /// 3 going up), seen from its position against the folded one it starts in.
    /// </summary>
    public class RampWriter : ComponentWriter<IRampControl, RampWriter>, IBusWriter
    {
        private const float Tolerance = 0.001f;

        private bool started;
        private Vector3 folded;
        private float lastDistance;

        public void Write()
        {
            if (!started)
            {
                folded = component.LocalPosition;
                started = true;
            }

            float distance = Vector3.Distance(folded, component.LocalPosition);
            int status;
            if (component.IsMoving)
            {
                status = distance >= lastDistance ? 1 : 3;
            }
            else
            {
                status = distance > Tolerance ? 2 : 0;
            }

            lastDistance = distance;
            bus.Write(DataBusKey.ExtendedRamp, status == 2);
            bus.Write(DataBusKey.StatusRamp, status);
        }

        public void Dispose()
        {

        }
    }
}
