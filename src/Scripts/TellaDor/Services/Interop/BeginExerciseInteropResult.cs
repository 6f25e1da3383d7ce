namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The result of the opening of the exercise session (BeginExercise).
    /// </summary>
    public class BeginExerciseInteropResult : InterOpResult
    {
        public BeginExerciseInteropResult(int returnCode, string message)
            : base(returnCode, message)
        {
        }

        public BeginExerciseInteropResult(int returnCode, string message, bool hasToInterrupt)
            : base(returnCode, message, hasToInterrupt)
        {
        }
    }
}
