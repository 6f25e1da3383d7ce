namespace TellaDor.Services
{
	/// <summary>
	/// What a simulator could not apply of what its peer asked; raised on the peer as INetworkMessageService.onNetError.
	/// </summary>
	public enum NetError
	{
		ENVIRONMENT,
		TRAFFIC,
		SPAWN,
		NETPHYSICS,
	}
}
