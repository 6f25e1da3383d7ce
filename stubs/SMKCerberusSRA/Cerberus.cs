// Stand-in for the SMKCerberusSRA DLL's Cerberus (SimFleet licence client): the SimFleet server cannot be
// reached here, so every call fails as with an unreachable server and no licence is ever granted.
using System.Net;

namespace SMKCerberusSRA.Net
{
    public class Cerberus
    {
        private const string UNREACHABLE = "SMKCerberusSRA: the SimFleet server cannot be reached";

        public string checkSim(string request)
        {
            throw new WebException(UNREACHABLE, WebExceptionStatus.ConnectFailure);
        }

        public string getHWID()
        {
            throw new WebException(UNREACHABLE, WebExceptionStatus.ConnectFailure);
        }

        public string getSerialNumber()
        {
            throw new WebException(UNREACHABLE, WebExceptionStatus.ConnectFailure);
        }
    }
}
