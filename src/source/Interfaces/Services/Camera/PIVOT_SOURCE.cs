namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Where a camera pivot comes from: this simulator's own vehicle and scene, or another networked simulator.
	/// </summary>
	public enum PIVOT_SOURCE
	{
		LOCAL,
		REMOTE
	}
}
