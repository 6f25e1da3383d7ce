namespace TellaDor.Exceptions
{
    /// <summary>
    /// Describes the errors of the web services and the interop (group and code): the message to show and whether
    /// the execution has to stop. Every error (a code other than 0) stops the execution.
    /// </summary>
    public class ErrorResolver
    {
        public const string UNKNOWN_ERROR_MESSAGE = "Unknown error";

        public ErrorDescriptor GetErrorDescriptor(int errorGroup, int errorCode, string message)
        {
            string errorMessage = string.IsNullOrEmpty(message) ? UNKNOWN_ERROR_MESSAGE : message;
            return new ErrorDescriptor(errorGroup, errorCode, errorMessage, errorCode != 0);
        }
    }
}
