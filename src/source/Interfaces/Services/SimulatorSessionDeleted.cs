namespace TellaDor.Services
{
	public delegate void SimulatorSessionDeleted(string address);
}
