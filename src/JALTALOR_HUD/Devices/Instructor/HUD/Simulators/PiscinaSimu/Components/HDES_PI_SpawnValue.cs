/*
 * Stores one spawn point index, 1 by default.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_SpawnValue : AbstractHComponentDescriptor
    {
        public int SpawnPointIndex = 1;
    }
}
