using UnityEngine;

namespace JALTALOR.ND.Traffic2.Traffic
{
    /// <summary>
    /// A point of the traffic network picked in the Training Manager: lane, point index on the lane (-1 when
    /// unknown), position and heading.
    /// </summary>
    public class TrafficPoint
    {
        public int LineId;
        public int PointId = -1;
        public Vector3 Position;

        /// <summary>Heading, degrees around Y.</summary>
        public float Angle;
    }
}
