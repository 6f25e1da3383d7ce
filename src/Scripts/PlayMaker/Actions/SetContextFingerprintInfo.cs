using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Util;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to set fingerprint value in an fsm context. 
    /// </summary>
    [ActionCategory("SMK ContextService")]
    [Tooltip("Set fingerprint info in context")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class SetContextFingerprintInfo : ContextFsmStateAction
    {
        /// <summary>
        /// Boolean that specifies if we are working with student or instructor.
        /// </summary>
        public bool IsStudentFingerPrint;

        /// <summary>
        /// FIR fingerprint variable that generate our socrates fingerprint reader.
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmString FingerprintTextFIR;

        /// <summary>
        /// WSQ fingerprint variable that generates our socrates fingerprint reader. 
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmString FingerprintBase64WSQ;

        /// <summary>
        ///  JPG fingerprint variable that generates our prosimulador fingerprint reader. 
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmString FingerprintBase64JPG;

        /// <summary>
        /// OnEnter is where we handle the main work of the action.
        /// </summary>
        public override void ExecuteContextOperation()
        {
            // Set the fingerprint in our student or instructor object
            if (IsStudentFingerPrint)
            {
                // The three formats are stored together on the student. Values are copied as
                // given, so null or empty inputs overwrite earlier ones.
                ContextService.CurrentStudent.FingerprintTextFIR = FingerprintTextFIR.Value;
                ContextService.CurrentStudent.FingerprintBase64WSQ = FingerprintBase64WSQ.Value;
                ContextService.CurrentStudent.FingerprintBase64JPG = FingerprintBase64JPG.Value;
            }
            else
            {
                // The same three fields go on the instructor instead. One run never touches both
                // records.
                ContextService.CurrentInstructor.FingerprintTextFIR = FingerprintTextFIR.Value;
                ContextService.CurrentInstructor.FingerprintBase64WSQ = FingerprintBase64WSQ.Value;
                ContextService.CurrentInstructor.FingerprintBase64JPG = FingerprintBase64JPG.Value;
            }

            // make sure to call this or your action will never exit!
            Finish();
        }

    }
}
