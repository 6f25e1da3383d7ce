// Stand-in for Vehicle Physics Pro's Differential: the type and final drive ratio set on a vehicle controller.
namespace VehiclePhysics
{
    public class Differential : Block
    {
        public enum Type { Open, Locked, Viscous, ClutchPack, TorqueBias }

        [System.Serializable]
        public class Settings
        {
            public Type type = Type.Open;
            public float gearRatio = 4.0f;
        }

        public Settings settings;

        public Differential(Settings settings)
        {
            this.settings = settings;
        }
    }
}
