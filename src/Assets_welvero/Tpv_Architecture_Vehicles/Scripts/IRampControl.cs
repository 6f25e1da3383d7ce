using System;
using UnityEngine;

namespace VehicleDynamics
{
    public interface IRampControl
    {
        void Extend();

        bool IsMoving { get; }

        Vector3 LocalPosition { get; }

        Quaternion LocalRotation { get; }

        event Action OnRetractingFailed;

        void Retract();
    }
}
