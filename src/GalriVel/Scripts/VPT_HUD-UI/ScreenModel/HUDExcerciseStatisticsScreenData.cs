/*
 * Scriptable object holding statistic name/value strings; Unity does not serialize Dictionary, so
 * the data exists only at run time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
	public class HUDExcerciseStatisticsScreenData : ScriptableObject
	{
		public Dictionary<string,string> Stats;
	}
}
