namespace TellaDor.HUD
{
	/// <summary>
	/// Time formatting of the HUD: split a time in seconds into the digits shown by the digit sprites
	/// (sprite name = prefix + digit) or as text.
	/// </summary>
	public static class TimeUtils
	{
		/// <summary>
		/// Minutes and seconds of a time as digit sprite names: tens and units of minutes, tens and units of seconds.
		/// Minutes above 99 show as 99.
		/// </summary>
		public static void GetSpritesNameForTime(float timeInSeconds, out string tenMinute, out string unitMinute, out string tenSecond, out string unitSecond, string prefix)
		{
			int totalSeconds = ToWholeSeconds(timeInSeconds);
			int minutes = System.Math.Min(totalSeconds / 60, 99);
			int seconds = totalSeconds % 60;

			tenMinute = prefix + (minutes / 10);
			unitMinute = prefix + (minutes % 10);
			tenSecond = prefix + (seconds / 10);
			unitSecond = prefix + (seconds % 10);
		}

		/// <summary>
		/// Hours and minutes of a time (a clock, hours kept within 0-23) as digit sprite names:
		/// tens of hours, units of hours, tens of minutes and units of minutes.
		/// </summary>
		public static void GetSpritesNameForTimeAsHHMM(float timeInSeconds, out string tenHour, out string unitHour, out string tenMinute, out string unitMinute, string prefix)
		{
			int totalMinutes = ToWholeSeconds(timeInSeconds) / 60;
			int hours = (totalMinutes / 60) % 24;
			int minutes = totalMinutes % 60;

			tenHour = prefix + (hours / 10);
			unitHour = prefix + (hours % 10);
			tenMinute = prefix + (minutes / 10);
			unitMinute = prefix + (minutes % 10);
		}

		/// <summary>A time as "MM:SS" (minutes not limited).</summary>
		public static string GetTimeAsMMSString(float timeInSeconds)
		{
			int totalSeconds = ToWholeSeconds(timeInSeconds);
			return string.Format("{0:00}:{1:00}", totalSeconds / 60, totalSeconds % 60);
		}

		private static int ToWholeSeconds(float timeInSeconds)
		{
			if (float.IsNaN(timeInSeconds) || timeInSeconds <= 0f)
			{
				return 0;
			}
			return (int)System.Math.Floor(timeInSeconds);
		}
	}
}
