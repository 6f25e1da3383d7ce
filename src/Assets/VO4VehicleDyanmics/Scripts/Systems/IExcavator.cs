using UnityEngine;

namespace VehicleDynamics
{
    public interface IExcavator
    {
        Quaternion BoomLocalRotation { get; }

        float BoomPosition { get; }

        Quaternion BucketLocalRotation { get; }

        float BucketPosition { get; }

        bool Enabled { get; set; }

        void SetBoomInput(float input);

        void SetBucketInput(float input);

        void SetSideshiftInput(float input);

        void SetStickInput(float input);

        void SetSwingInput(float input);

        Quaternion SideshiftLocalRotation { get; }

        float SideshiftPosition { get; }

        Vector3 SideshiftWorldPosition { get; }

        Quaternion StickLocalRotation { get; }

        float StickPosition { get; }

        Quaternion SwingLocalRotation { get; }

        float SwingPosition { get; }
    }
}
