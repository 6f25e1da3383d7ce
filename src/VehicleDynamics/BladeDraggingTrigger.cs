using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Trigger volume on the lower edge of a blade: the blade drags while something solid (ground, snow, obstacles)
    /// is inside the trigger. Raises onDragging(true) when the first collider enters and onDragging(false) when the
    /// last one leaves.
    /// </summary>
    public class BladeDraggingTrigger : MonoBehaviour
    {
        /// <summary>
        /// Raised with true when the blade starts dragging and with false when it stops.
        /// </summary>
        public event Action<bool> onDragging;

        int _touchingColliders;

        /// <summary>
        /// True while at least one collider is inside the trigger.
        /// </summary>
        public bool IsDragging()
        {
            return _touchingColliders > 0;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.isTrigger) return;

            _touchingColliders++;
            if (_touchingColliders == 1)
            {
                onDragging?.Invoke(true);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.isTrigger || _touchingColliders == 0) return;

            _touchingColliders--;
            if (_touchingColliders == 0)
            {
                onDragging?.Invoke(false);
            }
        }

        void OnDisable()
        {
            if (_touchingColliders == 0) return;

            _touchingColliders = 0;
            onDragging?.Invoke(false);
        }
    }
}
