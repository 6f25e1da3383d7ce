// Stand-in for Vehicle Physics Pro's VPAudio: the vehicle audio component; here it only keeps the tire skid settings
// the project's audio managers read (no sound is made).
namespace VehiclePhysics
{
    public class VPAudio : VehicleBehaviour
    {
        [System.Serializable]
        public class WheelAudio
        {
            /// <summary>Combined tire slip where the skid sound starts, and where it is at full intensity.</summary>
            public float skidMinSlip = 2.0f;
            public float skidMaxSlip = 7.0f;
            public float skidIntensity = 1.0f;
            /// <summary>How fast the skid intensity follows its target (per second).</summary>
            public float skidRatioChangeRate = 40.0f;
        }

        public WheelAudio wheels = new WheelAudio();
    }
}
