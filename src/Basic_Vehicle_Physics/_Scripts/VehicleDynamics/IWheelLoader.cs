using UnityEngine;

namespace VehicleDynamics
{
    public interface IWheelLoader
    {
        bool ArmEnabled { get; set; }

        Quaternion BoomLocalRotation { get; }

        bool BucketEnabled { get; set; }

        Quaternion BucketLocalRotation { get; }

        void SetBoomInput(float input);

        void SetBucketInput(float input);

        Quaternion SteeringLocalRotation { get; }
    }
}
