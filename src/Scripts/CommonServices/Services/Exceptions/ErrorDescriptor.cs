namespace TellaDor.Exceptions
{
    /// <summary>
    /// How an error is reported: its group and code, the message to show and whether the simulator has to stop.
    /// </summary>
    public class ErrorDescriptor
    {
        public int ErrorGroup { get; private set; }

        public int ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }

        public bool MustInterrupExecution { get; private set; }

        public ErrorDescriptor(int errorGroup, int errorCode, string errorMessage, bool mustInterrupExecution)
        {
            ErrorGroup = errorGroup;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            MustInterrupExecution = mustInterrupExecution;
        }
    }
}
