namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The result of the closing of the exercise session with its results (EndExercise); PayLoad is the server's SessionEndResponseMessage.
    /// </summary>
    public class EndResult : InterOpResult
    {
        public EndResult(int returnCode, string message)
            : base(returnCode, message)
        {
        }

        public EndResult(int returnCode, string message, bool hasToInterrupt)
            : base(returnCode, message, hasToInterrupt)
        {
        }
    }
}
