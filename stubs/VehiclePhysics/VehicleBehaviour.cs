// Stand-in for Vehicle Physics Pro's VehicleBehaviour: a component in a vehicle (on the VehicleBase or below it) that
// the vehicle runs: OnEnableVehicle once the vehicle is ready, FixedUpdateVehicle / UpdateVehicle each step (in
// GetUpdateOrder order, lower first), OnDisableVehicle when it or the vehicle is disabled.
using UnityEngine;

namespace VehiclePhysics
{
    public abstract class VehicleBehaviour : MonoBehaviour
    {
        VehicleBase m_vehicle;

        /// <summary>The vehicle this behaviour belongs to.</summary>
        public VehicleBase vehicle => m_vehicle;

        protected virtual void OnEnable()
        {
            m_vehicle = GetComponentInParent<VehicleBase>();
            if (m_vehicle != null) m_vehicle.RegisterBehaviour(this);
        }

        protected virtual void Start()
        {
            // Added before its vehicle (components added one by one): look again once everything is in place.
            if (m_vehicle != null) return;
            m_vehicle = GetComponentInParent<VehicleBase>();
            if (m_vehicle != null)
            {
                m_vehicle.RegisterBehaviour(this);
                return;
            }
            DebugLogWarning("No VehicleBase found in this GameObject or its parents. Component disabled.");
            enabled = false;
        }

        protected virtual void OnDisable()
        {
            if (m_vehicle != null) m_vehicle.UnregisterBehaviour(this);
        }

        public virtual int GetUpdateOrder() { return 0; }

        public virtual void OnEnableVehicle() { }
        public virtual void OnDisableVehicle() { }
        public virtual void FixedUpdateVehicle() { }
        public virtual void UpdateVehicle() { }

        protected void DebugLogWarning(string message)
        {
            Debug.LogWarning(GetType().Name + " (" + name + "): " + message);
        }
    }
}
