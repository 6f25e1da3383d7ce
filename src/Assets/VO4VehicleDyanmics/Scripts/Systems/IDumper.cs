using UnityEngine;

namespace VehicleDynamics
{
    public interface IDumper
    {
        Quaternion DumpLocalRotation { get; }

        float DumpPosition { get; }

        bool FloatingDump { get; }

        void SetDumpInput(float input);
    }
}
