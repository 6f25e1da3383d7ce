namespace VehicleDynamics.Input
{
    using System;
    using UnityEngine;
    using VehiclePhysics;

    /// <summary>
    /// An axis sent to the vehicle's input channel like <see cref="AxisInput"/>, but read as 0 while it stays under the
    /// threshold (the rest position of a twist grip or lever that does not come back exactly to 0).
    /// </summary>
    [Serializable]
    public class ThresholdAxisInput : AxisInput
    {
        public float threshold = 0.05f;

        public override void FixedUpdate()
        {
            float value = inputService.GetAxis(inputActionId);
            if (Mathf.Abs(value) < threshold)
            {
                value = 0f;
            }

            SetValue(axisId, Utils.Float2ODBII(value, 10000.0f));
        }
    }
}
