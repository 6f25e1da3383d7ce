using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// How far each stabilizer is lowered, 0 (raised, as the vehicle starts) to 1 (fully lowered, the furthest seen).
    /// </summary>
    public class StabilizersWriter : ComponentWriter<IStabilizers, StabilizersWriter>, IBusWriter
    {
        private bool started;
        private Vector3 leftRaised, rightRaised;
        private float leftTravel, rightTravel;

        public void Write()
        {
            if (!started)
            {
                leftRaised = component.LeftPosition;
                rightRaised = component.RightPosition;
                started = true;
            }

            bus.Write(DataBusKey.LeftStabilizerRatio, Ratio(leftRaised, component.LeftPosition, ref leftTravel));
            bus.Write(DataBusKey.RightStabilizerRatio, Ratio(rightRaised, component.RightPosition, ref rightTravel));
        }

        private static float Ratio(Vector3 raised, Vector3 position, ref float travel)
        {
            float distance = Vector3.Distance(raised, position);
            travel = Mathf.Max(travel, distance);
            return travel > 0f ? distance / travel : 0f;
        }

        public void Dispose()
        {

        }
    }
}
