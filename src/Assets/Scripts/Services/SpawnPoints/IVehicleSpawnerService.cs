using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Puts the trainee's vehicle somewhere else in the scenery (a respawn): at a spawn point chosen by index or
    /// at a given pose.
    /// </summary>
    public interface IVehicleSpawnerService
    {
        void RequestSpawnAt(int spawnPointIndex);

        void RequestSpawnAt(Vector3 position, Quaternion rotation);
    }
}
