// Stand-in for Vehicle Physics Pro's DumperControl: raises and lowers the dump body of a truck. The input (-1 .. 1)
// moves the position (0 = down, 1 = fully raised) at the given rate; the dump body joint is turned to match.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class DumperControl : VehicleBehaviour
    {
        public VPVehicleJoint dumpBodyJoint;

        public float minAngle = 0.0f;
        public float maxAngle = 55.0f;
        public float rate = 0.1f;
        [Range(0.0f, 1.0f)] public float startPosition = 0.0f;

        [Range(-1.0f, 1.0f)] public float input = 0.0f;

        float m_position;
        bool m_firstRun;

        /// <summary>Dump body position, 0 (down) .. 1 (fully raised).</summary>
        public float position => m_position;

        public override void OnEnableVehicle()
        {
            m_position = startPosition;
            m_firstRun = true;
        }

        public override void FixedUpdateVehicle()
        {
            m_position = Mathf.Clamp01(m_position + input * rate * Time.deltaTime);

            if (dumpBodyJoint != null)
            {
                float angle = Mathf.Lerp(minAngle, maxAngle, m_position);
                dumpBodyJoint.targetRotation = Quaternion.AngleAxis(-angle, Vector3.right) * dumpBodyJoint.referenceRotation;
                if (m_firstRun)
                    dumpBodyJoint.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.right);
            }

            m_firstRun = false;
        }
    }
}
