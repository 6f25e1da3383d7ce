// Stand-in for the Leap Motion SDK's LeapVRTemporalWarping (Leap.Unity): the component that lines up the hand
// tracker's images with the VR headset. There is no Leap device here, so it only keeps the offsets set on it.
using UnityEngine;

namespace Leap.Unity
{
    public class LeapVRTemporalWarping : MonoBehaviour
    {
        public bool allowManualDeviceOffset;
        public float deviceOffsetYAxis;
        public float deviceOffsetZAxis;
        public float deviceTiltXAxis;
    }
}
