namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Settings of the behaviours that follow a transform (the pivot of an external camera on the vehicle).
	/// </summary>
	public class FollowTransformBehaviourData : AbstractCameraBehaviourData
	{
	}
}
