using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Where an object the traffic service asked the network to spawn must be put once it arrives, and on which
    /// lane point (-1 when it is not placed on a lane).
    /// </summary>
    public class TargetTransform
    {
        public Vector3 position;
        public Quaternion rotation;
        public int lane;
        public int point;

        public TargetTransform(Vector3 position, Quaternion rotation, int lane, int point)
        {
            this.position = position;
            this.rotation = rotation;
            this.lane = lane;
            this.point = point;
        }
    }
}
