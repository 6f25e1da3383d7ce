using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Vehicle asset: the telemetry ids this vehicle does not have, left out of its telemetry.
	/// </summary>
	public class TelemetryFilter : ScriptableObject
	{
		public List<int> idsToAvoid = new List<int>();
	}
}
