namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The result of the login (Login); PayLoad is the server's LoginResponse and loginCodes says where the
    /// simulator goes on: a scheduled exercise, the menu, or the login error.
    /// </summary>
    public class LoginInteropResult : InterOpResult
    {
        public LOGIN_CODES loginCodes;

        public LoginInteropResult(int returnCode, string message)
            : base(returnCode, message)
        {
            loginCodes = returnCode == 0 ? LOGIN_CODES.LOGIN_CONTINUE : LOGIN_CODES.LOGIN_ERROR;
        }

        public LoginInteropResult(int returnCode, string message, bool hasToInterrupt)
            : base(returnCode, message, hasToInterrupt)
        {
            loginCodes = returnCode == 0 ? LOGIN_CODES.LOGIN_CONTINUE : LOGIN_CODES.LOGIN_ERROR;
        }
    }
}
