using System.Collections.Generic;

namespace TellaDor.Services
{
	public delegate void SimulatorSessionReceived(SimulatorNetSession lastSession, Dictionary<string, SimulatorNetSession> allSessions);
}
