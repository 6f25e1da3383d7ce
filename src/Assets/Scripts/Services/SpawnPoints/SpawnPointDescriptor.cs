using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A spawn point of the scenery: exercises choose it by index (exercise parameter SPAWN_POINT), and the
    /// vehicle is put at CalculatedSpawnPoint facing CalculatedRotation.
    /// </summary>
    public class SpawnPointDescriptor : MonoBehaviour
    {
        public int index;

        public Vector3 CalculatedSpawnPoint
        {
            get { return transform.position; }
        }

        public Quaternion CalculatedRotation
        {
            get { return transform.rotation; }
        }
    }
}
