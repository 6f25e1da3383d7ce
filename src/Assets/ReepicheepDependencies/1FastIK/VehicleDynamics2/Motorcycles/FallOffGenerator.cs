using System;
using EdyCommonTools;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The rider of a motorbike falling off it: when the bike banks further than a rider can hold it (a crash), or on
    /// request. The rider gets up again when the bike is placed again.
    /// </summary>
    public class FallOffGenerator : MonoBehaviour, IFallOff, IVehiclePhysicsReliant
    {
        [SerializeField, Tooltip("Bank angle (degrees) past which the rider falls off.")]
        private float maxBankAngle = 60f;

        private VehicleBase vehicle;

        public bool IsFallOff { get; private set; }

        public event Action OnFallOff;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
            IsFallOff = false;
        }

        public void FallOff()
        {
            if (IsFallOff)
            {
                return;
            }

            IsFallOff = true;
            OnFallOff?.Invoke();
        }

        public void GetUp()
        {
            IsFallOff = false;
        }

        private void FixedUpdate()
        {
            if (vehicle != null && !IsFallOff && Mathf.Abs(vehicle.cachedTransform.localRotation.GetRoll()) > maxBankAngle)
            {
                FallOff();
            }
        }
    }
}
