// Stand-in for Vehicle Physics Pro's TorqueSplitter: the settings of the torque split between axles (stiffness 0 = free, 1 = locked).
namespace VehiclePhysics
{
    public class TorqueSplitter
    {
        [System.Serializable]
        public class Settings
        {
            [UnityEngine.Range(0, 1)] public float stiffness = 0.0f;
        }
    }
}
