using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Util;


namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Removes the named context variable and finishes at once. The name is a plain inspector
    /// string, not an FSM variable.
    /// </summary>
    [ActionCategory("SMK ContextService")]
    [Tooltip("Clear the context variable")]

    public class ContextVariableClean : ContextFsmStateAction
    {

        public String contextVariable;
        public override void ExecuteContextOperation()
        {
            ContextService.ClearVariable(contextVariable);

            // make sure to call this or your action will never exit!
            Finish();
        }
    }

}
