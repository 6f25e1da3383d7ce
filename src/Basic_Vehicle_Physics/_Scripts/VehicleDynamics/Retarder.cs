/*
 * Wraps the retarder object held inside a VehiclePhysics vehicle base and lets callers read and
 * write its maximum and peak torque. SetVehiclePhysics stores the base and looks the retarder up;
 * the torque properties reach retarder.settings directly with no guard, so callers should check
 * HasSettings first.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class Retarder : IRetarder, IInternalObjectReliant, IVehiclePhysicsReliant
    {
        private VehiclePhysics.Retarder retarder;
        private VehiclePhysics.VehicleBase vehicle;

        public bool HasSettings
        {
            get
            {
                return retarder != null && retarder.settings != null;
            }
        }

        public float MaxTorque
        {
            get
            {
                return retarder.settings.maxTorque;
            }
            set
            {
                retarder.settings.maxTorque = value;
            }
        }

        public float PeakTorque
        {
            get
            {
                return retarder.settings.peakTorque;
            }
            set
            {
                retarder.settings.peakTorque = value;
            }
        }

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase v)
        {
            vehicle = v;
            GetInternalObject();
        }

        public void GetInternalObject()
        {
            // The lookup result is cast directly, so a null result stays null and HasSettings then
            // reports false.
            retarder = (VehiclePhysics.Retarder)vehicle.GetInternalObject(typeof(VehiclePhysics.Retarder));
        }

    }
}
