/*
 * Interop action for session confirmation with accept and back events and login response and error
 * variables. Its interop operation only writes a log line.
 */
using HutongGames.PlayMaker;
using RSG;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using TellaDor.Services.RRO;
using TellaDor.Utils.Levenshtein;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory(("SMK Session Confirmation"))]
    public class SessionConfirmationAction : InteropFsmStateAction
    {
        /// <summary>
        /// Log lines from this action carry LoginAction's type name as their tag.
        /// </summary>
        private readonly string logTag = typeof(LoginAction).ToString();


        [Tooltip("Output behavior confirmation menu")]
        public FsmBool programmedExercise;

        public FsmEvent AcceptEvent;
        public FsmEvent BackEvent;


        //Variable para guardar información
        public FsmObject LoginResponse;
        
        //Varible para popup
        public FsmObject LoginError;

        public override void ExecuteInteropOperation()
        {
            // No event or variable is set here.
            logger.Log(logTag, "Executing Interop Operation: SessionConfirmationAction");
        }
    }
}
