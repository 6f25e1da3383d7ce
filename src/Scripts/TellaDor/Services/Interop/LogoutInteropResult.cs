namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The result of the logout (Logout); PayLoad is the server's LogoutResponse.
    /// </summary>
    public class LogoutInteropResult : InterOpResult
    {
        public LogoutInteropResult(int returnCode, string message)
            : base(returnCode, message)
        {
        }

        public LogoutInteropResult(int returnCode, string message, bool hasToInterrupt)
            : base(returnCode, message, hasToInterrupt)
        {
        }
    }
}
