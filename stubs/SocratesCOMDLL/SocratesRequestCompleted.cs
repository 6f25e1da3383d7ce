// Stand-in for the Socrates COM DLL's SocratesRequestCompleted: the callback that receives the server's answer.
namespace SMKsocratesCOMDLL
{
    public delegate void SocratesRequestCompleted(string response);
}
