// Stand-in for the Socrates COM DLL's socratesSOAP (SOAP client of the Socrates training-management server): the
// server cannot be had here, so the request goes to SocratesServer, the small replacement of the server kept in
// this process, and its answer comes back through the callback at once.
namespace SMKsocratesCOMDLL
{
    public class socratesSOAP
    {
        public void sendSOAPMessage(string request, SocratesRequestCompleted onCompleted)
        {
            string response = SocratesServer.Answer(request);
            if (onCompleted != null)
            {
                onCompleted(response);
            }
        }
    }
}
