namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The result of the request of the scheduled exercise (ExerciseInfoRequest); PayLoad is the server's ExerciseInfoResponse.
    /// </summary>
    public class ExerciseInfoInteropResult : InterOpResult
    {
        public ExerciseInfoInteropResult(int returnCode, string message)
            : base(returnCode, message)
        {
        }

        public ExerciseInfoInteropResult(int returnCode, string message, bool hasToInterrupt)
            : base(returnCode, message, hasToInterrupt)
        {
        }
    }
}
