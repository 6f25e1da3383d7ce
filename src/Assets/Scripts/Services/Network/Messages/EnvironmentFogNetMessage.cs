namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.ENVIRONMENT_FOG_LEVEL: the fog density that the simulator shows and whether its vehicle is
	/// under a roof, so that the instructor's view mirrors it.
	/// </summary>
	public class EnvironmentFogNetMessage : BaseNetMessage
	{
		public float FogDensity;
		public bool IsUnderRoof;

		public EnvironmentFogNetMessage()
		{
		}

		public EnvironmentFogNetMessage(float fogDensity, bool isUnderRoof)
		{
			FogDensity = fogDensity;
			IsUnderRoof = isUnderRoof;
		}
	}
}
