using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// Where the user vehicle is on the traffic network: lane index, lane, connector it is on (null when it is
    /// on the lane itself), the direction it drives along the lane and the vehicle types the lane allows.
    /// </summary>
    public class LaneInfo
    {
        /// <summary>Index of the lane in TSMainManager.lanes.</summary>
        public int Id;

        public TSLaneInfo Lane;

        /// <summary>+1 when the user drives the way the lane goes, -1 against it.</summary>
        public int LaneDirection;

        public List<TSLaneInfo.VehicleType> AllowedVehicleTypes = new List<TSLaneInfo.VehicleType>();

        /// <summary>Connector of the lane the user is on, or null when on the lane itself.</summary>
        public TSLaneConnector Connector;
    }
}
