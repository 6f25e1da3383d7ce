// Stand-in for Vehicle Physics Pro's VPVehicleJoint: a driven joint of a vehicle part (arm, bucket, dump body...).
// Controls set targetPosition / targetRotation in joint space (relative to referencePosition / referenceRotation);
// each physics step the part is placed at the target (localPosition = referencePosition + targetPosition,
// localRotation = inverse of targetRotation * inverse(referenceRotation)). No joint dynamics.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPVehicleJoint : MonoBehaviour
    {
        Vector3 m_targetPosition = Vector3.zero;
        Quaternion m_targetRotation = Quaternion.identity;
        bool m_positionDriven = false;
        bool m_rotationDriven = false;
        bool m_referenceSet = false;
        Vector3 m_referencePosition;

        /// <summary>Local position of the part when the joint is at its origin.</summary>
        public Vector3 referencePosition
        {
            get { SetReference(); return m_referencePosition; }
        }

        /// <summary>Rotation that converts the joint space into the part's local space.</summary>
        public Quaternion referenceRotation => Quaternion.identity;

        public Vector3 targetPosition
        {
            get => m_targetPosition;
            set { m_targetPosition = value; m_positionDriven = true; }
        }

        public Quaternion targetRotation
        {
            get => m_targetRotation;
            set { m_targetRotation = value; m_rotationDriven = true; }
        }

        void Awake()
        {
            SetReference();
        }

        void SetReference()
        {
            if (m_referenceSet) return;
            m_referencePosition = transform.localPosition;
            m_referenceSet = true;
        }

        void FixedUpdate()
        {
            if (m_positionDriven)
                transform.localPosition = referencePosition + m_targetPosition;
            if (m_rotationDriven)
                transform.localRotation = Quaternion.Inverse(m_targetRotation * Quaternion.Inverse(referenceRotation));
        }
    }
}
