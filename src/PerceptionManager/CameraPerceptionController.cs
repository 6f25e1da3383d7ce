/*
 * Passes tunnel handling, the ceiling-change event, the roofed state and the enabled flag through
 * to a ceiling sensor.
 */
using System;
using UnityEngine;

namespace Perception
{
    public class CameraPerceptionController : BasePerceptionController, ICameraPerceptionController
    {
        [SerializeField] private Sensor.CeilingSensor ceilingSensor;

        public override void OnTunnel(bool force = false)
        {
            ceilingSensor.OnTunnel(force);
        }

        /// <summary>
        /// Handlers are attached directly to the sensor's field, so they stay registered on the
        /// sensor, not on this controller.
        /// </summary>
        public event Action<bool> OnCeilingChanged
        {
            add { ceilingSensor.onCeilingChanged += value; }
            remove { ceilingSensor.onCeilingChanged -= value; }
        }

        public bool IsRoofed => ceilingSensor.IsIn;

        public bool IsCeilingSensorEnabled
        {
            get => ceilingSensor.enabled;
            set => ceilingSensor.enabled = value;
        }
    }
}
