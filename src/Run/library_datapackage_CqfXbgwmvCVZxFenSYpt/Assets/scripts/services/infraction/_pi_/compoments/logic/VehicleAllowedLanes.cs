using System.Collections.Generic;
using TellaDor;
using UnityEngine;
using UnityEngine.Serialization;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Lista de tipos de vehiculo permitidos
    /// </summary>
    public class VehicleAllowedLanes : ScriptableObject
    {
        /// <summary>
        /// FormerlySerializedAs keeps lists saved under assignedTypes loading into this field;
        /// removing it would drop them on load.
        /// </summary>
        [FormerlySerializedAs("assignedTypes")] 
        public List<TSLaneInfo.VehicleType> allowedLanes;
    }
}
