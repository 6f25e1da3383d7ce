using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Size of the vehicle, measured once from its colliders (those on the vehicle's layers) in the vehicle's own axes.
    /// </summary>
    public class VehicleSize : IVehicleSizeQuery
    {
        private readonly Transform vehicleTransform;
        private Bounds localBounds;

        public VehicleSize(VehicleBase vehicle, LayerMask layerMask)
        {
            vehicleTransform = vehicle.transform;
            Measure(vehicle, layerMask);
        }

        /// <summary>Length (z), width (x) and height (y) of the vehicle.</summary>
        public Vector3 Size => localBounds.size;

        /// <summary>Centre of the front face of the vehicle, in vehicle space.</summary>
        public Vector3 LocalFrontPosition => new Vector3(localBounds.center.x, localBounds.center.y, localBounds.max.z);

        /// <summary>Box around the vehicle in its own space (its transform's), as CheckStopPosition tests it against a
        /// bus stop's area.</summary>
        public Bounds Bounds => localBounds;

        private void Measure(VehicleBase vehicle, LayerMask layerMask)
        {
            bool any = false;
            foreach (var collider in vehicle.GetComponentsInChildren<Collider>(true))
            {
                if (collider.isTrigger) continue;
                if (layerMask.value != 0 && (layerMask.value & (1 << collider.gameObject.layer)) == 0) continue;

                foreach (var corner in Corners(collider.bounds))
                {
                    var local = vehicleTransform.InverseTransformPoint(corner);
                    if (!any)
                    {
                        localBounds = new Bounds(local, Vector3.zero);
                        any = true;
                    }
                    else
                    {
                        localBounds.Encapsulate(local);
                    }
                }
            }

            if (!any) localBounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        private static Vector3[] Corners(Bounds b)
        {
            Vector3 min = b.min, max = b.max;
            return new[]
            {
                new Vector3(min.x, min.y, min.z), new Vector3(max.x, min.y, min.z),
                new Vector3(min.x, max.y, min.z), new Vector3(max.x, max.y, min.z),
                new Vector3(min.x, min.y, max.z), new Vector3(max.x, min.y, max.z),
                new Vector3(min.x, max.y, max.z), new Vector3(max.x, max.y, max.z)
            };
        }
    }
}
