using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The coupling of a trailer to the vehicle in front: a joint on the trailer's body whose anchor is the trailer's
    /// front joint point and whose connected anchor is the front vehicle's behind joint point. The trailer can turn
    /// around it (yaw, and some pitch and roll) but not move away from it.
    /// </summary>
    public class JointUtils
    {
        private const float MaxPitchAndRoll = 30f;

        private readonly VPVehicleController frontVehicle;
        private readonly VehicleBase trailer;
        private readonly Transform frontPoint;
        private readonly Transform behindPoint;
        private ConfigurableJoint joint;

        private JointUtils(VPVehicleController frontVehicle, VehicleBase trailer)
        {
            this.frontVehicle = frontVehicle;
            this.trailer = trailer;
            behindPoint = GetBehindJointDescritor(frontVehicle).jointPosition;
            frontPoint = GetJointDescriptor(trailer, JointDescriptor.Position.Front).jointPosition;
        }

        /// <summary>The behind joint (coupling point) placed on the front vehicle.</summary>
        public static JointDescriptor GetBehindJointDescritor(VPVehicleController frontVehicle)
        {
            return GetJointDescriptor(frontVehicle, JointDescriptor.Position.Behind);
        }

        private static JointDescriptor GetJointDescriptor(VehicleBase vehicle, JointDescriptor.Position position)
        {
            foreach (var descriptor in vehicle.GetComponentsInChildren<JointDescriptor>(true))
            {
                if (descriptor.pos == position)
                    return descriptor;
            }

            throw new System.NullReferenceException(vehicle.name + " has no " + position + " joint");
        }

        /// <summary>Couples the trailer to the front vehicle (the joint is connected by Connect).</summary>
        public static JointUtils Create(VPVehicleController frontVehicle, VehicleBase trailer)
        {
            return new JointUtils(frontVehicle, trailer);
        }

        /// <summary>Places the trailer behind the front vehicle, its front joint on the front vehicle's coupling point.</summary>
        public void Reposition()
        {
            Transform trailerTransform = trailer.transform;
            trailerTransform.rotation = frontVehicle.transform.rotation;
            Vector3 offset = frontPoint.position - trailerTransform.position;
            trailerTransform.position = behindPoint.position - offset;
        }

        public void Connect()
        {
            if (joint == null)
            {
                joint = trailer.gameObject.AddComponent<ConfigurableJoint>();
            }

            joint.autoConfigureConnectedAnchor = false;
            joint.anchor = trailer.transform.InverseTransformPoint(frontPoint.position);
            joint.connectedBody = frontVehicle.cachedRigidbody;
            joint.connectedAnchor = frontVehicle.transform.InverseTransformPoint(behindPoint.position);
            joint.xMotion = ConfigurableJointMotion.Locked;
            joint.yMotion = ConfigurableJointMotion.Locked;
            joint.zMotion = ConfigurableJointMotion.Locked;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Free;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.lowAngularXLimit = new SoftJointLimit { limit = -MaxPitchAndRoll };
            joint.highAngularXLimit = new SoftJointLimit { limit = MaxPitchAndRoll };
            joint.angularZLimit = new SoftJointLimit { limit = MaxPitchAndRoll };
            joint.enableCollision = false;
        }

        public void Disconnect()
        {
            if (joint != null)
            {
                joint.connectedBody = null;
            }
        }

        public void Dispose()
        {
            if (joint != null)
            {
                Object.Destroy(joint);
                joint = null;
            }
        }
    }
}
