namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// What a camera behaviour set on a pivot points at: the pivot itself, the local vehicle or the remote (student's) vehicle.
	/// </summary>
	public enum BEHAVIOUR_TARGET
	{
		PIVOT,
		LOCAL_VEHICLE,
		REMOTE_VEHICLE
	}
}
