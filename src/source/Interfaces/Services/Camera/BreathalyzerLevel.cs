namespace TellaDor.Services
{
	/// <summary>
	/// Alcohol level the camera simulates (exercise parameter BREATHALYZER_LEVEL).
	/// </summary>
	public enum BreathalyzerLevel
	{
		NONE,
		LOW,
		MEDIUM,
		HIGH
	}
}
