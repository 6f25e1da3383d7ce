using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The drawbar triangle of a trailer model (a child named "Triangle"): it pivots at the trailer's body and keeps
    /// pointing at the trailer's front coupling point while the trailer turns behind the vehicle that pulls it.
    /// </summary>
    public class TriangleJointHandler : MonoBehaviour
    {
        private const string TriangleName = "Triangle";

        private Transform triangle;
        private Transform target;

        public static void Setup(VehicleBase trailer, GameObject model3D)
        {
            Transform triangle = TellaDor.Services.TransformUtils.FindChildByName(model3D.transform, TriangleName);
            if (triangle == null)
                return;

            Transform target = null;
            foreach (var descriptor in trailer.GetComponentsInChildren<JointDescriptor>(true))
            {
                if (descriptor.pos == JointDescriptor.Position.Front)
                    target = descriptor.jointPosition;
            }

            if (target == null)
                return;

            var handler = model3D.AddComponent<TriangleJointHandler>();
            handler.triangle = triangle;
            handler.target = target;
        }

        private void LateUpdate()
        {
            Vector3 up = triangle.parent != null ? triangle.parent.up : Vector3.up;
            Vector3 toTarget = target.position - triangle.position;
            Vector3 planar = toTarget - Vector3.Dot(toTarget, up) * up;
            if (planar.sqrMagnitude > 1e-6f)
            {
                triangle.rotation = Quaternion.LookRotation(planar, up);
            }
        }
    }
}
