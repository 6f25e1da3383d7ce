namespace TellaDor
{
	/// <summary>
	/// What a simulator is doing, as it advertises it on the LAN (discovery broadcast) for the instructor station.
	/// </summary>
	public enum SimulatorStatus
	{
		/// <summary>
		/// In the menus, waiting for an exercise.
		/// </summary>
		Waiting,

		/// <summary>
		/// Running an exercise.
		/// </summary>
		Simulation,
	}
}
