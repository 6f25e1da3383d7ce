namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The result of the initial login (InitialLogin); PayLoad is the server's LoginResponse.
    /// </summary>
    public class InitialLoginInteropResult : InterOpResult
    {
        public InitialLoginInteropResult(int returnCode, string message)
            : base(returnCode, message)
        {
        }

        public InitialLoginInteropResult(int returnCode, string message, bool hasToInterrupt)
            : base(returnCode, message, hasToInterrupt)
        {
        }
    }
}
