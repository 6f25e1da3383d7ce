// Stand-in for Obi's ParticleData flags: which particle arrays an actor pushes to / pulls from the solver.
using System;

namespace Obi
{
    [Flags]
    public enum ParticleData
    {
        NONE = 0,
        ACTIVE_STATUS = 1 << 0,
        POSITIONS = 1 << 2,
        VELOCITIES = 1 << 3,
        INV_MASSES = 1 << 4,
        ALL = ~0
    }
}
