// Stand-in for the DynadvertDLL's Dynadvert (SOAP client of the DynAdvert ad server): the server cannot be
// reached here, so every message fails as with an unreachable server.
using System.Net;

namespace DynadvertDLL
{
    public class Dynadvert
    {
        public string sendSoapMessage(string request)
        {
            throw new WebException("DynadvertDLL: the DynAdvert server cannot be reached", WebExceptionStatus.ConnectFailure);
        }
    }
}
