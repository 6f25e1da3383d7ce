// Stand-in for the ProSimuladorDLL's proSimSOAP (SOAP client of the ProSimulador service): the service cannot be
// reached here, so every message fails as with an unreachable server.
using System.Net;

namespace ProSimuladorDLL
{
    public class proSimSOAP
    {
        public string sendSOAPMessage(string request)
        {
            throw new WebException("ProSimuladorDLL: the ProSimulador service cannot be reached", WebExceptionStatus.ConnectFailure);
        }
    }
}
