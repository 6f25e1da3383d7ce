/*
 * Asset holding integer ids; TelemetryService passes it to TelemetryConfig.GetConfig together with
 * the telemetry filter.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.Utils;
using TMPro;
using System.Xml.Serialization;

namespace TellaDor.Services.Telemetry
{
    public class TelemetryToBabel : ScriptableObject
    {
        public List<int> idsToSend;
    }
}
