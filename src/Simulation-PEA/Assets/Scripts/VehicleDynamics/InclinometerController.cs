/*
 * Reports a vehicle's roll and pitch in degrees from its transform's Euler angles and keeps the
 * largest absolute value seen for each. The maxima update only when Rolling or Pitching is read,
 * so MaxRolling and MaxPitching reflect the samples callers took, not every physics step.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class InclinometerController : IInclinometer, IComponent
    {
        VehiclePhysics.VehicleBase v;
        private float maxR, maxP;

        public InclinometerController(Vehicle vehicle)
        {
            v = vehicle.VehicleBase;
        }

        public static InclinometerController CreateIfPickup(Vehicle vehicle)
        {
            // A vehicle counts as a pickup when it carries a Chains component; any other vehicle
            // gets null.
            var vehicleIsPickup = vehicle.GetComponent<Chains>() != null;

            if (vehicleIsPickup)
            {
                return new InclinometerController(vehicle);
            }

            return null;
        }

        public float Rolling
        {
            get
            {
                var z = v.transform.rotation.eulerAngles.z;

                // Euler angles come back in 0..360; folding values above 180 gives a signed angle,
                // so 350 becomes -10.
                if (z > 180)
                {
                    z -= 360;
                }

                var value = z;
                if (value < 0)
                {
                    value *= -1;
                }

                // The absolute angle feeds the running maximum, and the cap that follows keeps it
                // within 180.
                if (value > maxR)
                {
                    maxR = value;
                }

                if (maxR > 180)
                {
                    maxR = 180;
                }

                // The sign is flipped: a z of 350, folded to -10, returns 10, while MaxRolling
                // records 10.
                return -1 * z;
            }
        }

        public float Pitching
        {
            get
            {
                var x = v.transform.rotation.eulerAngles.x;

                if (x > 180)
                {
                    x -= 360;
                }

                var value = x;
                if (value < 0)
                {
                    value *= -1;
                }

                if (value > maxP)
                {
                    maxP = value;
                }

                if (maxP > 180)
                {
                    maxP = 180;
                }

                return - 1 * x;
            }
        }

        public float MaxRolling {
            get {
                return maxR;
            }
        }

        public float MaxPitching {
            get {
                return maxP;
            }
        }
    }
}
