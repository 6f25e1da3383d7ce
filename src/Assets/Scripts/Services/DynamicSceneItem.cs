using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene object tagged as a dynamic scene element (it can be pushed or moved while the exercise runs): it remembers
    /// where it started and goes back there, at rest, every time the user vehicle is respawned.
    /// </summary>
    public class DynamicSceneItem : MonoBehaviour
    {
        private IVehicleService _vehicleService;
        private Vector3 _initialPosition;
        private Quaternion _initialRotation;
        private Rigidbody _rigidbody;

        public void Init(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            _initialPosition = transform.position;
            _initialRotation = transform.rotation;
            _rigidbody = GetComponent<Rigidbody>();
            _vehicleService.OnCompletedSpawn += ResetToInitialPose;
        }

        public void ResetToInitialPose()
        {
            transform.position = _initialPosition;
            transform.rotation = _initialRotation;
            if (_rigidbody != null)
            {
                _rigidbody.velocity = Vector3.zero;
                _rigidbody.angularVelocity = Vector3.zero;
            }
        }

        private void OnDestroy()
        {
            if (_vehicleService != null)
            {
                _vehicleService.OnCompletedSpawn -= ResetToInitialPose;
            }
        }
    }
}
