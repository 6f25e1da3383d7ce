using UnityEngine;

namespace TellaDor.HUD
{
	/// <summary>
	/// Colours shared by the HUD widgets: infraction/praxis toasts, blind spot states
	/// (red = danger, orange = warning, green = free) and the shaded rows of the tables.
	/// </summary>
	public static class HUDDefaultConstants
	{
		public static readonly Color InfractionColor = new Color(0.85f, 0.16f, 0.16f, 1f);
		public static readonly Color PraxisColor = new Color(0.96f, 0.62f, 0.04f, 1f);

		public static readonly Color RedColor = new Color(0.9f, 0.1f, 0.1f, 1f);
		public static readonly Color OrangeColor = new Color(1f, 0.55f, 0f, 1f);
		public static readonly Color GreenColor = new Color(0.2f, 0.8f, 0.2f, 1f);

		/// <summary>Background of the even rows of a table (odd rows are white).</summary>
		public static readonly Color BackgroundColorRow = new Color(0.9f, 0.92f, 0.95f, 1f);
	}
}
