// Stand-in for Vehicle Physics Pro's Retarder block: keeps the retarder settings (found with GetInternalObject).
namespace VehiclePhysics
{
    public class Retarder : Block
    {
        [System.Serializable]
        public class Settings
        {
            public float maxTorque = 2000.0f;
            public float peakTorque = 1500.0f;
        }

        public Settings settings;

        public Retarder(Settings settings)
        {
            this.settings = settings;
        }
    }
}
