namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.TRAFFICLIGHT_INFO: the state of one traffic light on the simulator, so the instructor's copy
	/// of the scenery shows the same light (and level-crossing barrier).
	/// </summary>
	public class TrafficLightNetMessage : BaseNetMessage
	{
		public int trafficLightId;
		public TSTrafficLight.LightType lightOn;

		/// <summary>Whole seconds spent in the current light.</summary>
		public int timer;

		/// <summary>Barrier angle around X, degrees.</summary>
		public int rotX;

		public TrafficLightNetMessage()
		{
		}

		public TrafficLightNetMessage(int trafficLightId, TSTrafficLight.LightType lightOn, int timer, int rotX)
		{
			this.trafficLightId = trafficLightId;
			this.lightOn = lightOn;
			this.timer = timer;
			this.rotX = rotX;
		}
	}
}
