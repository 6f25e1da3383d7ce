using UnityEngine;

namespace VehicleDynamics
{
    public interface IExcavatorLoader
    {
        Quaternion ArmLocalRotation { get; }

        float ArmPosition { get; }

        Quaternion BoomLocalRotation { get; }

        float BoomPosition { get; }

        Quaternion FrontBucketLocalRotation { get; }

        float FrontBucketPosition { get; }

        float GetBoomInput();

        float GetCloseBucketPedal();

        float GetFrontBucketInput();

        float GetOpenBucketPedal();

        float GetRearBucketInput();

        bool IsArmMoving();

        bool IsBoomMoving();

        bool IsBucketMoving();

        bool IsBucketOpening();

        bool IsSwingMoving();

        Quaternion RearBucketLocalRotation { get; }

        float RearBucketPosition { get; }

        void SetAguilonMode(bool _enable);

        void SetArmInput(float input);

        void SetBoomInput(float input);

        void SetFrontBucketInput(float input);

        void SetRearBucketInput(float input);

        void SetSwingInput(float input);

        Quaternion SwingLocalRotation { get; }

        float SwingPosition { get; }
    }
}
