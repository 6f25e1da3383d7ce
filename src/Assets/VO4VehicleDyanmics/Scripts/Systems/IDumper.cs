using UnityEngine;

namespace VehicleDynamics
{
    public interface IDumper
    {
        Quaternion DumpLocalRotation { get; }

        float DumpPosition { get; }

        bool FloatingDump { get; set; }

        void SetDumpInput(float input);
    }
}
