using UnityEngine;

namespace VehicleDynamics
{
    public interface IStabilizers
    {
        bool IsMoving();

        Vector3 LeftPosition { get; }

        Vector3 RightPosition { get; }

        void SetLeftInput(float input);

        void SetRightInput(float input);
    }
}
