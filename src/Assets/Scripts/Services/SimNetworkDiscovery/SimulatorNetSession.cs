namespace TellaDor.Services
{
	/// <summary>
	/// A simulator that advertises itself on the LAN (its discovery broadcast "ip:port:name:status:serial").
	/// </summary>
	public class SimulatorNetSession
	{
		public SimulatorNetSession(string address, string port, IStudent student, string status, string serialNumber)
		{
			Address = address;
			Port = port;
			Student = student;
			Status = status;
			SerialNumber = serialNumber;
		}

		public string Address { get; private set; }

		public string Port { get; private set; }

		public IStudent Student { get; private set; }

		/// <summary>
		/// The simulator's SimulatorStatus, as text.
		/// </summary>
		public string Status { get; private set; }

		public string SerialNumber { get; private set; }

		/// <summary>
		/// Time.time of the last broadcast received from it.
		/// </summary>
		public float LastTimeStamp { get; set; }

		/// <summary>
		/// Its row in the list of sessions shown.
		/// </summary>
		public int RowIndex { get; set; }

		public override string ToString()
		{
			return string.Format("{0}:{1} {2} [{3}] {4}", Address, Port, ObjectUtil.IsNotNull(Student) ? Student.Name : string.Empty, Status, SerialNumber);
		}
	}
}
