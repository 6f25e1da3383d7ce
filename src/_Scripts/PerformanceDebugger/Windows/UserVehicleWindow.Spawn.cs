using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public partial class UserVehicleWindow
    {
        // The position typed in the window where "Respawn" puts the user vehicle.
        private Vector3 spawnPosition = Vector3.zero;
    }
}
