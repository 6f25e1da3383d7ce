using System.Collections.Generic;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.TELEMETRY / TELEMETRY_STATES: the latest telemetry values of the simulator, by telemetry id.
	/// </summary>
	public class TelemetryNetMessage : BaseNetMessage
	{
		public List<int> ids = new List<int>();
		public List<float> values = new List<float>();

		/// <summary>
		/// Sets the value of a telemetry id (the message is reused, so an id already in it is overwritten).
		/// </summary>
		public void AddData(int id, float value)
		{
			var index = ids.IndexOf(id);
			if (index < 0)
			{
				ids.Add(id);
				values.Add(value);
			}
			else
			{
				values[index] = value;
			}
		}

		public Dictionary<int, float> GetData()
		{
			var data = new Dictionary<int, float>();
			for (int i = 0; i < ids.Count && i < values.Count; i++)
			{
				data[ids[i]] = values[i];
			}
			return data;
		}
	}
}
