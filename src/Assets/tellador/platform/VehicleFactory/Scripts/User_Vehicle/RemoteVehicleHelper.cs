/*
 * Read-only wrapper around a remote vehicle's transform, its graphic object and a list of
 * breakdown IDs. Position and rotation are read live from the transform on each access. The list
 * passed to the constructor is stored as given, so later changes by the caller show through
 * VehicleBreakdownsList.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles {
    public class RemoteVehicleHelper : IRemoteVehicleHelper {
        private readonly Transform remoteTransform;
        private readonly GameObject _graphicVehicle;
        private readonly List<Id> _vehicleBreakdownList;

        public Transform Transform {
            get { return remoteTransform; }
        }
        public Vector3 Position {
            get { return remoteTransform.position; }
        }
        public Quaternion Rotation {
            get { return remoteTransform.rotation; }
        }

        public GameObject GraphicVehicle {
            get { return _graphicVehicle; }
        }

        public RemoteVehicleHelper(Transform remote, GameObject graphic, List<Id> vehicleBreakdownList) {
            remoteTransform = remote;
            _graphicVehicle = graphic;
            _vehicleBreakdownList = vehicleBreakdownList;
        }
        
        /// <summary>
        /// Looks only on the graphic object itself, not on its children.
        /// </summary>
        public T GetComponentInGraphicVehicle<T>() {
            return _graphicVehicle.GetComponent<T>();
        }

        public List<Id> VehicleBreakdownsList {
            get { return _vehicleBreakdownList; }
        }
    }
}
