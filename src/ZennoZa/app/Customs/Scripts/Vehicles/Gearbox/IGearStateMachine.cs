namespace VehicleDynamics
{
	/// <summary>
	/// Interior component of a sequential gearbox (motorcycle): the gear lever's up/down strokes move the
	/// gearbox through its gears.
	/// </summary>
	public interface IGearStateMachine
	{
	}
}
