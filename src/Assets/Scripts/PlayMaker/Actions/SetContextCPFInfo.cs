using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Util;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to set the CPF code of the student or instructor in the context. 
    /// </summary>
    [ActionCategory("SMK ContextService")]
    [Tooltip("Set CPF code in context")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class SetContextCPFInfo : ContextFsmStateAction
    {
        /// <summary>
        /// Boolean that specifies if we are working with student or instructor.
        /// </summary>
        public bool IsStudentCPFCode;

        /// <summary>
        /// CPF code of the student or instructor that was readed with card or keyboard. 
        /// </summary>
        [UIHint(UIHint.FsmString)]
        public FsmString CPFStringContainer;

        /// <summary>
        /// OnEnter is where we handle the main work of the action.
        /// </summary>
        public override void ExecuteContextOperation()
        {
            // Store the CPF code in the student or instructor
            if (IsStudentCPFCode)
            {
                // Only one of the two records is updated per run, chosen by IsStudentCPFCode. The
                // FSM value is stored as given, including null or empty, on the person object the
                // context already holds.
                ContextService.CurrentStudent.CPF = CPFStringContainer.Value;
            }
            else
            {
                ContextService.CurrentInstructor.CPF = CPFStringContainer.Value;
            }

            // make sure to call this or your action will never exit!
            Finish();
        }
    }
}
