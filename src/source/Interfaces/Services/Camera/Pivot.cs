using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// A point of a vehicle or scene where the logic camera can be placed.
	/// Pivots lists, per pivot type (driving, external), whether the point is used for that type and
	/// the offsets the camera takes when it is placed there.
	/// </summary>
	public class Pivot : MonoBehaviour
	{
		public List<PivotTypeIsUsed> Pivots = new List<PivotTypeIsUsed>();

		/// <summary>
		/// The settings of this pivot for a pivot type, or null when the pivot does not list that type.
		/// </summary>
		public PivotTypeIsUsed GetPivotTypeInfo(PIVOT_TYPE type)
		{
			for (int i = 0; i < Pivots.Count; i++)
			{
				if (Pivots[i] != null && Pivots[i].pivotType == type)
				{
					return Pivots[i];
				}
			}

			return null;
		}
	}
}
