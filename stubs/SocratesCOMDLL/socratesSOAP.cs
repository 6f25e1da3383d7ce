// Stand-in for the Socrates COM DLL's socratesSOAP (SOAP client of the Socrates training-management server):
// the server cannot be reached here, so a request is never answered; the interop service's own time-out
// (LegacyProInteropService.Tick) then reports the error.
namespace SMKsocratesCOMDLL
{
    public class socratesSOAP
    {
        public void sendSOAPMessage(string request, SocratesRequestCompleted onCompleted)
        {
        }
    }
}
