using UnityEngine.UI;

namespace TellaDor.HUD
{
	/// <summary>
	/// A gauge drawn as a filled image: the value between MinValue and MaxValue is mapped onto
	/// the fill amount of BarMask between MinRotationValue and MaxRotationValue (the part of the
	/// circle the gauge covers).
	/// </summary>
	[System.Serializable]
	public class FilledBar
	{
		public float MinValue;
		public float MaxValue;

		public Image BarMask;

		public float MinRotationValue;
		public float MaxRotationValue;
	}
}
