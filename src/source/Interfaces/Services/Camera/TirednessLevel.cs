namespace TellaDor.Services
{
	/// <summary>
	/// Tiredness level the camera simulates (exercise parameter TIREDNESS_LEVEL).
	/// </summary>
	public enum TirednessLevel
	{
		NONE,
		MEDIUM,
		HIGH
	}
}
