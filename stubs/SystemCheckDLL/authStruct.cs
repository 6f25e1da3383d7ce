// Stand-in for the SystemCheckDLL's authStruct: the answer of SystemCheck.Authorize (a result code, see
// InitialCheckType, and a message).
namespace SystemCheckDLL
{
    public struct authStruct
    {
        public int result;
        public string message;
    }
}
