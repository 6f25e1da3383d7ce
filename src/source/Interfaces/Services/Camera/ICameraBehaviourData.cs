namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Settings of one camera behaviour (follow, orbital, free...) that a logic camera applies.
	/// </summary>
	public interface ICameraBehaviourData
	{
	}
}
